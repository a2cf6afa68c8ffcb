// Stand-in for the Unity engine's player loop and services (Application, Resources, PlayerPrefs, Input,
// Physics, Debug), with the host's side: the scene table, the resource table, frames, keys and a reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static Action[] Scenes;
		public static int Scene;
		public static List<GameObject> Objects = new List<GameObject>();
		public static Dictionary<string, Object> Assets = new Dictionary<string, Object>();
		// The clips played since the host last cleared the list.
		public static List<string> Played = new List<string>();
		internal static bool Building;
		internal static AsyncOperation pending;
		internal static List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
		internal static List<(GameObject target, float time)> destroys = new List<(GameObject, float)>();

		// A prefab leaves the scene and is only copied from.
		public static void AddAsset(string path, Object asset)
		{
			if(asset is GameObject prefab)
				foreach(GameObject go in prefab.Tree())
					Objects.Remove(go);
			Assets[path] = asset;
		}

		public static void Press(KeyCode key)
		{
			Input.next.Add(key);
		}

		public static void Frame()
		{
			Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.down = Input.next;
			Input.next = new HashSet<KeyCode>();
			Call("Start", true);
			Call("Update", false);
			// Each routine advances one step per frame whatever it yields, unlike Unity, where a
			// yielded WaitForSeconds pauses it for that time.
			foreach(var entry in routines.ToArray())
				if(!entry.owner || !entry.routine.MoveNext())
					routines.Remove(entry);
			foreach(var entry in destroys.ToArray())
				if(entry.time <= Time.time)
				{
					destroys.Remove(entry);
					DestroyNow(entry.target);
				}
			if(pending != null && pending.allowSceneActivation)
				Load(pending.scene);
		}

		// What DontDestroyOnLoad kept stays, scene i is built, then Awake runs on it.
		public static void Load(int scene)
		{
			pending = null;
			foreach(GameObject go in Objects.ToArray())
				if(go.transform.parent == null && !go.kept)
					DestroyNow(go);
			Scene = scene;
			Building = true;
			Scenes[scene]();
			Building = false;
			// Awake runs here on every object, inactive ones too, unlike Unity, which wakes an
			// inactive object only when it first becomes active.
			foreach(GameObject go in Objects.ToArray())
				foreach(MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
					Awake(behaviour);
		}

		public static void Reset()
		{
			foreach(GameObject go in Objects.ToArray())
				DestroyNow(go);
			Assets.Clear();
			Played.Clear();
			routines.Clear();
			destroys.Clear();
			pending = null;
			PlayerPrefs.values.Clear();
			Input.next.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			Random.generator = new System.Random(1);
		}

		internal static void Awake(MonoBehaviour behaviour)
		{
			if(behaviour.awoken)
				return;
			behaviour.awoken = true;
			Invoke(behaviour, "Awake");
		}

		// Start once on behaviours not yet started, Update on started ones: enabled, on active objects.
		static void Call(string method, bool starting)
		{
			foreach(GameObject go in Objects.ToArray())
				foreach(MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
					if(go.activeInHierarchy && behaviour.enabled && behaviour.started != starting)
					{
						behaviour.started = true;
						Invoke(behaviour, method);
					}
		}

		// As in the engine, a script's exception is logged and the frame goes on.
		static void Invoke(MonoBehaviour behaviour, string method)
		{
			MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try
			{
				info?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
			catch(Exception e)
			{
				Debug.Log(behaviour.GetType().Name + "." + method + ": " + e.Message);
			}
		}

		static void DestroyNow(GameObject target)
		{
			foreach(GameObject go in target.Tree().ToArray())
			{
				go.destroyed = true;
				go.components.ForEach(component => component.destroyed = true);
				Objects.Remove(go);
			}
			target.transform.parent = null;
		}
	}

	public static class Application
	{
		// The scene is swapped at the end of the frame.
		public static void LoadLevel(int index)
		{
			LoadLevelAsync(index);
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			Engine.pending = new AsyncOperation();
			Engine.pending.scene = index;
			return Engine.pending;
		}
	}

	public class AsyncOperation
	{
		public bool allowSceneActivation = true;
		internal int scene;
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			Object asset;
			Engine.Assets.TryGetValue(path, out asset);
			return asset;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory and Reset clears them, while Unity's PlayerPrefs are saved
		/// and survive a restart.
		/// </summary>
		internal static Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}
	}

	public enum KeyCode
	{
		Escape,
		Menu
	}

	public static class Input
	{
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> next = new HashSet<KeyCode>();

		// True in the frame after the key is pressed.
		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public BoxCollider collider;
	}

	public static class Physics
	{
		// The nearest enabled box collider of an active object along the ray; boxes stay upright.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach(GameObject go in Engine.Objects)
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				if(!go.activeInHierarchy || box == null || !box.enabled)
					continue;
				Vector3 min = go.transform.position + box.center - box.size * 0.5f;
				Vector3 max = min + box.size;
				// enter starts at 0, so a ray starting inside a box hits it at its origin, whereas
				// Unity's Raycast does not detect a collider that contains the origin.
				float enter = 0;
				float exit = float.MaxValue;
				if(Slab(origin.x, direction.x, min.x, max.x, ref enter, ref exit) && Slab(origin.y, direction.y, min.y, max.y, ref enter, ref exit)
					&& Slab(origin.z, direction.z, min.z, max.z, ref enter, ref exit) && enter < nearest)
				{
					nearest = enter;
					hitInfo.point = origin + direction * enter;
					hitInfo.collider = box;
				}
			}
			return hitInfo.collider != null;
		}

		static bool Slab(float origin, float direction, float min, float max, ref float enter, ref float exit)
		{
			if(direction == 0)
				return origin >= min && origin <= max;
			float a = (min - origin) / direction;
			float b = (max - origin) / direction;
			enter = Math.Max(enter, Math.Min(a, b));
			exit = Math.Min(exit, Math.Max(a, b));
			return enter <= exit;
		}
	}
}
