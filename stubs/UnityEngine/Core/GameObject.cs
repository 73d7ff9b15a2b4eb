// Stand-in for Unity's GameObject: a named node of the scene holding a Transform and other components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool keptOnLoad;
		internal bool activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			tag = "Untagged";
			Engine.Register(this);
			AddComponent(typeof(Transform));
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject { get { return this; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public string tag { get; set; }

		public int layer { get; set; }

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transform.parent;
				return activeSelf && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value)
				return;
			List<GameObject> tree = Tree();
			List<bool> before = tree.ConvertAll(go => go.activeInHierarchy);
			activeSelf = value;
			for (int i = 0; i < tree.Count; i++)
			{
				if (tree[i].activeInHierarchy != before[i])
					Engine.ActiveChanged(tree[i]);
			}
		}

		// This object and all below it, depth first, parents before children.
		internal List<GameObject> Tree()
		{
			List<GameObject> tree = new List<GameObject>();
			AddTree(tree);
			return tree;
		}

		void AddTree(List<GameObject> tree)
		{
			tree.Add(this);
			foreach (Transform child in transform)
				child.gameObject.AddTree(tree);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] path = name.Trim('/').Split(new char[] { '/' }, 2);
				foreach (GameObject root in Engine.LiveObjects())
				{
					if (root.transform.parent == null && root.name == path[0])
					{
						Transform found = path.Length == 1 ? root.transform : root.transform.Find(path[1]);
						if (found != null && found.gameObject.activeInHierarchy)
							return found.gameObject;
					}
				}
				return null;
			}
			// A plain name matches any live object here, active or not, but Unity's
			// GameObject.Find returns only active ones.
			return Engine.LiveObjects().Find(go => go.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// Inactive objects count and an undefined tag gives an empty array, but Unity returns
			// only active objects and throws for an undefined tag.
			return Engine.LiveObjects().FindAll(go => go.tag == tag).ToArray();
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return components.Find(type.IsInstanceOfType);
		}

		public Component[] GetComponents(Type type)
		{
			return components.FindAll(type.IsInstanceOfType).ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			foreach (GameObject go in Tree())
			{
				T found = go.GetComponent<T>();
				if (go.activeInHierarchy && found != null)
					return found;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type componentType)
		{
			// Only the first type of each RequireComponent is added here, but Unity adds each type
			// the attribute names.
			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(required.m_Type0) == null && !required.m_Type0.IsAbstract)
					AddComponent(required.m_Type0);
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.gameObject = this;
			components.Add(component);
			Engine.Added(component);
			return component;
		}
	}
}
