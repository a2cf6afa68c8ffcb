// Stand-in for the Unity engine's GameObject and Transform: the scene hierarchy, activation, components
// and the lookups by name, path and tag.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool kept;
		internal bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.Objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			// Awake runs at once even when the object is inactive, unlike Unity, which waits until
			// it is first active.
			if(!Engine.Building && component is MonoBehaviour)
				Engine.Awake(component as MonoBehaviour);
			return component;
		}

		public T GetComponent<T>()
		{
			return GetComponents<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		// Those of active objects only, in hierarchy order.
		public T[] GetComponentsInChildren<T>()
		{
			return Tree().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToArray();
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach(Transform child in transform.children.ToArray())
				foreach(GameObject go in child.gameObject.Tree())
					yield return go;
		}

		// A name, or a path of names such as "UI Root/Page1/Level2/Num"; active objects only.
		public static GameObject Find(string name)
		{
			string[] names = name.Split('/');
			return Engine.Objects.FirstOrDefault(go => go.activeInHierarchy && go.transform.EndsWith(names));
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag nobody uses gives null in this stub, while Unity throws for a tag that is not
			// defined.
			return Engine.Objects.FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if(parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if(value != null)
					value.children.Add(this);
			}
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : parent.rotation.Inverse() * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : parent.rotation.Inverse() * value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		// A child path such as "Life/LifeBar_Top"; inactive children too.
		public Transform Find(string path)
		{
			Transform found = this;
			foreach(string childName in path.Split('/'))
			{
				found = found.children.FirstOrDefault(child => child.name == childName);
				if(found == null)
					return null;
			}
			return found;
		}

		internal bool EndsWith(string[] names)
		{
			Transform t = this;
			for(int i = names.Length - 1; i >= 0; i--, t = t.parent)
				if(t == null || t.name != names[i])
					return false;
			return true;
		}
	}
}
