// Stand-in for the Unity engine's object model (Object, Component, Behaviour, MonoBehaviour): the members
// that the game calls, with destroyed objects equal to null and Instantiate copying whole hierarchies.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		static bool Alive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		// As in the engine, a destroyed object is false and equals null.
		public static implicit operator bool(Object o)
		{
			return Alive(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			return ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		// Done at the end of the frame, or once t seconds of game time have passed.
		public static void Destroy(Object obj, float t = 0)
		{
			Engine.destroys.Add(((GameObject)obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}

		// Copies the whole hierarchy, points its references into the original at the copy, then runs Awake.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			foreach(GameObject go in source.Tree())
			{
				GameObject copy = new GameObject(go.name);
				copy.tag = go.tag;
				copy.SetActive(go.active);
				copy.transform.localPosition = go.transform.localPosition;
				copy.transform.localRotation = go.transform.localRotation;
				if(!ReferenceEquals(go, source))
					copy.transform.parent = (Transform)copies[go.transform.parent];
				copies[go] = copy;
				copies[go.transform] = copy.transform;
				foreach(Component component in go.components.Where(c => !(c is Transform)))
				{
					copies[component] = (Component)component.MemberwiseClone();
					copy.components.Add((Component)copies[component]);
				}
			}
			foreach(Component copy in copies.Values.OfType<Component>().Where(c => !(c is Transform)))
			{
				for(System.Type type = copy.GetType(); type != typeof(Object); type = type.BaseType)
					foreach(FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if(field.GetValue(copy) is Object value && copies.ContainsKey(value))
							field.SetValue(copy, copies[value]);
				if(copy is MonoBehaviour behaviour)
					behaviour.awoken = behaviour.started = false;
			}
			GameObject root = (GameObject)copies[source];
			root.name += "(Clone)";
			root.transform.position = position;
			root.transform.rotation = rotation;
			foreach(MonoBehaviour behaviour in copies.Values.OfType<MonoBehaviour>())
				Engine.Awake(behaviour);
			return root;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	// Awake, Start and Update are private methods that the engine finds by name.
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		// Runs to the first yield now, then a step each frame while the behaviour lives.
		public void StartCoroutine(IEnumerator routine)
		{
			if(routine.MoveNext())
				Engine.routines.Add((this, routine));
		}
	}
}
