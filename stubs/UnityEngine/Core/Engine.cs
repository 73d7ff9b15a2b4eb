// Stands in for the Unity player itself (not a Unity name): the host registers scenes and prefabs, feeds input,
// runs frames and reads what the game printed; the engine keeps the objects and sends the lifecycle messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		/// <summary>
		/// Unity's Application.dataPath is the game's Data folder, but here it is the program's
		/// base directory with no trailing separator.
		/// </summary>
		public static string DataPath = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
		// Per user, as Unity's: ~/.local/share/RobotVirtualWorlds on Linux
		public static string PersistentDataPath = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RobotVirtualWorlds")).FullName;
		public static int ScreenWidth = 800;
		public static int ScreenHeight = 600;
		public static bool QuitRequested;
		public static string[] JoystickNames = new string[0];
		public static TextWriter Out = Console.Out;
		public static readonly List<string> Printed = new List<string>();

		internal static int loadedLevel;

		// Counts the changes that physics sees: objects moved, added, switched or destroyed.
		internal static int changes;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<Component> pendingAwake = new List<Component>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> messages = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static int deferring;
		static int buildingAssets;
		static string pendingScene;

		static partial void RunGUI();
		static partial void ResetGUI();
		static partial void QueueGUIKey(KeyCode key, char character);

		public static void AddScene(string name, Action build)
		{
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		public static void AddPrefab(string path, Func<GameObject> build)
		{
			prefabs[path] = build;
		}

		// Destroys every root object not kept by DontDestroyOnLoad, then builds the scene; its objects awake once all exist.
		public static void LoadScene(string name)
		{
			int index = scenes.FindIndex(scene => scene.Key == name);
			if (index < 0)
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (go && !go.isAsset && !go.keptOnLoad && go.transform.parent == null)
					DestroyNow(go);
			}
			loadedLevel = index;
			Time.levelFrame = Time.frames;
			deferring++;
			scenes[index].Value();
			EndDefer();
		}

		public static void Frame()
		{
			StartAll();
			// FixedUpdate and the physics step run exactly once per frame here, whereas Unity runs
			// them as often as its fixed timestep fits into each frame, which may be zero times or
			// several.
			Call("FixedUpdate");
			Physics.Step();
			Call("Update");
			Coroutine.StepAll();
			Call("LateUpdate");
			// what the scripts destroyed is gone before the frame is drawn, as in Unity, and what OnGUI destroyed after it
			DestroyPending();
			RunGUI();
			DestroyPending();
			Input.EndFrame();
			Time.frames++;
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
		}

		public static void Reset(string persistentDataPath)
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				go.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			components.Clear();
			pendingAwake.Clear();
			pendingDestroy.Clear();
			scenes.Clear();
			prefabs.Clear();
			Resources.loaded.Clear();
			Coroutine.Clear();
			Physics.contacts.Clear();
			Input.Clear();
			PlayerPrefs.values = null;
			QualitySettings.level = 0;
			Printed.Clear();
			JoystickNames = new string[0];
			Time.frames = 0;
			Time.levelFrame = 0;
			QuitRequested = false;
			loadedLevel = 0;
			pendingScene = null;
			deferring = 0;
			buildingAssets = 0;
			PersistentDataPath = persistentDataPath;
			Directory.CreateDirectory(persistentDataPath);
			ResetGUI();
		}

		public static void SetAxis(string name, float value)
		{
			Input.axes[name] = value;
		}

		public static void PressButton(string name)
		{
			Input.buttonsDown.Add(name);
		}

		public static void PressKey(KeyCode key)
		{
			QueueGUIKey(key, '\0');
		}

		internal static void Print(string line)
		{
			Out.WriteLine(line);
			Printed.Add(line);
		}

		internal static void LoadLater(string name)
		{
			pendingScene = name;
		}

		internal static string SceneName(int index)
		{
			return scenes[index].Key;
		}

		internal static void Quit()
		{
			if (QuitRequested)
				return;
			QuitRequested = true;
			foreach (MonoBehaviour behaviour in LiveBehaviours())
				SendTo(behaviour, "OnApplicationQuit");
		}

		internal static GameObject BuildPrefab(string path)
		{
			Func<GameObject> build;
			if (!prefabs.TryGetValue(path, out build))
				return null;
			buildingAssets++;
			try
			{
				return build();
			}
			finally
			{
				buildingAssets--;
			}
		}

		internal static void Register(GameObject go)
		{
			go.isAsset = buildingAssets > 0;
			objects.Add(go);
		}

		internal static void Added(Component component)
		{
			changes++;
			components.Add(component);
			SetSerializedDefaults(component);
			if (component.gameObject.isAsset)
				return;
			if (deferring > 0)
				pendingAwake.Add(component);
			else if (component.gameObject.activeInHierarchy)
				Awaken(component);
		}

		// The enabled behaviours of active objects in the scene, in creation order.
		internal static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (Component component in components)
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null && behaviour.awoken && behaviour.enabled && !behaviour.gameObject.isAsset && behaviour.gameObject.activeInHierarchy)
					live.Add(behaviour);
			}
			return live;
		}

		internal static List<GameObject> LiveObjects()
		{
			return objects.FindAll(go => !go.isAsset && go.activeInHierarchy);
		}

		internal static List<Object> FindLive(Type type)
		{
			if (type == typeof(GameObject))
				return LiveObjects().ConvertAll(go => (Object)go);
			List<Component> found = components.FindAll(c => type.IsInstanceOfType(c) && !c.gameObject.isAsset && c.gameObject.activeInHierarchy);
			return found.ConvertAll(c => (Object)c);
		}

		// The method of that name on the most derived of the game's types that declares it, whatever its access.
		internal static MethodInfo FindMessage(Type type, string name)
		{
			Tuple<Type, string> key = Tuple.Create(type, name);
			MethodInfo found;
			if (messages.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name == name)
					{
						found = method;
						break;
					}
				}
			}
			messages[key] = found;
			return found;
		}

		// Calls a message as Unity does: a script's exception is logged and the frame goes on.
		internal static void SendTo(Component target, string message, params object[] args)
		{
			MethodInfo method = FindMessage(target.GetType(), message);
			if (method == null)
				return;
			try
			{
				method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static void SendToAll(GameObject go, string message, object parameter)
		{
			foreach (Component component in go.components.ToArray())
			{
				if (component is MonoBehaviour)
					SendTo(component, message, parameter);
			}
		}

		internal static void ActiveChanged(GameObject go)
		{
			changes++;
			if (go.isAsset)
				return;
			bool active = go.activeInHierarchy;
			foreach (Component component in go.components.ToArray())
			{
				if (!component.awoken && active)
				{
					if (deferring > 0)
						pendingAwake.Add(component);
					else
						Awaken(component);
				}
				else if (component.awoken && component is MonoBehaviour && ((Behaviour)component).enabled)
					SendTo(component, active ? "OnEnable" : "OnDisable");
			}
		}

		// Awake, then OnEnable if the script is still enabled and active (switching itself off in Awake sends nothing).
		static void Awaken(Component component)
		{
			if (component is MonoBehaviour)
				SendTo(component, "Awake");
			component.awoken = true;
			if (component is MonoBehaviour && component && ((Behaviour)component).enabled && component.gameObject.activeInHierarchy)
				SendTo(component, "OnEnable");
		}

		static void EndDefer()
		{
			if (--deferring > 0)
				return;
			Component[] waiting = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (Component component in waiting)
			{
				if (component && !component.awoken && component.gameObject.activeInHierarchy)
					Awaken(component);
			}
		}

		// Start for every live behaviour that has not had it, again for those that these Starts create.
		static void StartAll()
		{
			List<MonoBehaviour> fresh;
			while ((fresh = LiveBehaviours().FindAll(b => !b.started)).Count > 0)
			{
				foreach (MonoBehaviour behaviour in fresh)
				{
					if (behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy && !behaviour.started)
					{
						behaviour.started = true;
						SendTo(behaviour, "Start");
					}
				}
			}
		}

		static void Call(string message)
		{
			foreach (MonoBehaviour behaviour in LiveBehaviours())
			{
				if (behaviour && behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
					SendTo(behaviour, message);
			}
		}

		static void DestroyPending()
		{
			Object[] doomed = pendingDestroy.ToArray();
			pendingDestroy.Clear();
			foreach (Object obj in doomed)
			{
				if (obj)
					DestroyNow(obj);
			}
		}

		internal static void DestroyLater(Object obj)
		{
			pendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			changes++;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			// Destroying a Transform does nothing here and gives no message, whereas Unity logs an
			// error that a Transform cannot be destroyed.
			if (go != null)
			{
				List<GameObject> tree = go.Tree();
				foreach (GameObject member in tree)
					member.components.ForEach(Retire);
				go.transform.parent = null;
				foreach (GameObject member in tree)
				{
					member.destroyed = true;
					objects.Remove(member);
					foreach (Component c in member.components)
					{
						c.destroyed = true;
						components.Remove(c);
					}
				}
			}
			else if (component != null && !(component is Transform))
			{
				Retire(component);
				component.gameObject.components.Remove(component);
				component.destroyed = true;
				components.Remove(component);
			}
			else if (component == null)
				obj.destroyed = true;
		}

		static void Retire(Component component)
		{
			if (!component.awoken || !(component is MonoBehaviour))
				return;
			if (((Behaviour)component).enabled && component.gameObject.activeInHierarchy)
				SendTo(component, "OnDisable");
			SendTo(component, "OnDestroy");
		}

		// Instantiate: copies the tree, remapping references into it, and awakes the copies once all exist.
		internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			deferring++;
			foreach (GameObject source in original.Tree())
			{
				GameObject copy = new GameObject(source.name);
				copy.tag = source.tag;
				copy.layer = source.layer;
				copy.SetActive(source.activeSelf);
				copies[source] = copy;
				copies[source.transform] = copy.transform;
				if (source != original)
					copy.transform.parent = (Transform)copies[source.transform.parent];
				copy.transform.localPosition = source.transform.localPosition;
				copy.transform.localRotation = source.transform.localRotation;
				copy.transform.localScale = source.transform.localScale;
			}
			List<Component> sources = new List<Component>();
			foreach (GameObject source in original.Tree())
			{
				for (int i = 1; i < source.components.Count; i++)
				{
					sources.Add(source.components[i]);
					copies[source.components[i]] = ((GameObject)copies[source]).AddComponent(source.components[i].GetType());
				}
			}
			foreach (Component source in sources)
				CopyFields(source, (Component)copies[source], copies);
			GameObject root = (GameObject)copies[original];
			root.name = original.name + "(Clone)";
			root.transform.position = position;
			root.transform.rotation = rotation;
			EndDefer();
			return root;
		}

		// The engine's own components keep all their state; a script keeps its serialized fields, as Unity copies them.
		static void CopyFields(Component source, Component copy, Dictionary<Object, Object> copies)
		{
			for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (t.Assembly == typeof(Object).Assembly || IsSerialized(field))
						field.SetValue(copy, CopyValue(field.GetValue(source), copies));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> copies)
		{
			Object obj = value as Object;
			Array array = value as Array;
			IList list = value as IList;
			if ((object)obj != null)
			{
				Object copy;
				return copies.TryGetValue(obj, out copy) ? copy : obj;
			}
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), copies), i);
				return copy;
			}
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(CopyValue(item, copies));
				return copy;
			}
			// Any other reference, such as an instance of a script's own [Serializable] class, is
			// shared by the original and the copy, whereas Unity's Instantiate gives the copy its
			// own instance.
			return value;
		}

		static bool IsSerialized(FieldInfo field)
		{
			// Only public fields count as serialized here, whereas Unity also serializes private
			// fields marked with SerializeField; such fields are neither copied by Instantiate nor
			// given defaults in this stub.
			return field.IsPublic && !field.IsInitOnly && !field.IsNotSerialized;
		}

		// Unity's serialization defaults for a script's fields: a GUIStyle named after its field, empty arrays and lists.
		static void SetSerializedDefaults(Component component)
		{
			for (Type t = component.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(field) || field.GetValue(component) != null)
						continue;
					Type type = field.FieldType;
					if (type == typeof(GUIStyle))
						field.SetValue(component, new GUIStyle { name = field.Name });
					else if (type.IsArray)
						field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
					else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
						field.SetValue(component, Activator.CreateInstance(type));
				}
			}
		}
	}
}
