// Stand-in for Unity's Component: a part of a GameObject, with Unity 4's shortcuts to its siblings.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get; internal set; }

		internal override Object NameOwner()
		{
			return gameObject;
		}

		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public bool active
		{
			get { return gameObject.active; }
			set { gameObject.active = value; }
		}

		/// <summary>
		/// An undefined tag simply gives false here, whereas Unity raises an error for it.
		/// </summary>
		public bool CompareTag(string tag)
		{
			return gameObject.tag == tag;
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public Component[] GetComponents(Type type)
		{
			return gameObject.GetComponents(type);
		}

		public T[] GetComponents<T>() where T : Component
		{
			return Array.ConvertAll(gameObject.GetComponents(typeof(T)), c => (T)c);
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		/// <summary>
		/// The options are ignored here, whereas Unity's RequireReceiver logs an error when nothing
		/// receives the message.
		/// </summary>
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			foreach (GameObject go in gameObject.Tree())
				Engine.SendToAll(go, methodName, parameter);
		}
	}
}
