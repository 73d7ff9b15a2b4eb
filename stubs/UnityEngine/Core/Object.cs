// Stand-in for Unity's Object: the base of everything the engine owns, null once destroyed.
using System;

namespace UnityEngine
{
	public class Object
	{
		static int lastInstanceID;

		string objectName;
		internal readonly int instanceID = ++lastInstanceID;
		internal bool destroyed;

		public string name
		{
			get { return NameOwner().objectName; }
			set { NameOwner().objectName = value; }
		}

		public HideFlags hideFlags { get; set; }

		internal virtual Object NameOwner()
		{
			return this;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = !x, yNull = !y;
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return (object)exists != null && !exists.destroyed;
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return instanceID;
		}

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied here, so a component passed in fails the cast, but
			// Unity clones that component's GameObject and returns the copied component.
			GameObject source = (GameObject)original;
			return Engine.Copy(source, source.transform.position, source.transform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Copy((GameObject)original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			if (obj)
				Engine.DestroyLater(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj)
				Engine.DestroyNow(obj);
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.FindLive(type).ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.FindLive(typeof(T)).ConvertAll(o => (T)o).ToArray();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keptOnLoad = true;
		}
	}
}
