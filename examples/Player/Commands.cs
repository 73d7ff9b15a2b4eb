// The host's console in place of Unity's screen and input: runs typed commands, one a line, and prints the log lines and what changed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public class Commands
{
	/// <summary>
	/// Engine's own writer is set to discard what is written to it, so the console shows only what
	/// this class prints; Report brings Engine's log lines out through Engine.Printed instead.
	/// </summary>
	private TextWriter output;
	/// <summary>
	/// Index in Engine.Printed of the first log line not yet printed.
	/// </summary>
	private int printed;
	/// <summary>
	/// The last value printed for each status key, which lets Report print only what changed; the
	/// first report prints every entry.
	/// </summary>
	private Dictionary<string, string> shown = new Dictionary<string, string>();
	/// <summary>
	/// ScreenItem kinds that Click prefers over any other item with the same name, such as a label
	/// of that text.
	/// </summary>
	private static readonly string[] clickable = new string[] { "button", "toggle", "textfield", "password", "grid", "toolbar" };

	public Commands(TextWriter output)
	{
		this.output = output;
		Engine.Out = TextWriter.Null;
	}

	// Loads scene 0 and runs until it has drawn
	public void Start()
	{
		Application.LoadLevel(0);
		Step(1);
	}

	public void Run(TextReader input)
	{
		string line;
		// Stops at the end of the input or once Execute returns false.
		while ((line = input.ReadLine()) != null && Execute(line))
		{
		}
	}

	// Runs one command line; false once the player ends (quit, or the game quit)
	public bool Execute(string line)
	{
		// Splits off the command word at the first space, so "click Start Game" gives "click" and
		// "Start Game"; a blank line gives an empty word and does nothing.
		string[] words = line.Trim().Split(new char[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
		try
		{
			switch (words[0])
			{
			case "":
				return true;
			case "quit":
				return false;
			case "screen":
				// The numbers printed here are those that "click #n" takes.
				for (int i = 0; i < Engine.Screen.Count; i++)
					output.WriteLine("#" + i + " " + Engine.Screen[i]);
				return true;
			case "show":
				Show(rest);
				return true;
			case "frames":
				Step(int.Parse(rest));
				return !Engine.QuitRequested;
			// Commands that break out of the switch go on to the frames below, while those that
			// return have already run their own frames or need none.
			case "click":
				Click(rest, 0);
				break;
			case "rclick":
				Click(rest, 1);
				break;
			case "type":
				Engine.Type(rest);
				break;
			case "key":
				// Key names are matched without case, so "key space" presses KeyCode.Space.
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
				break;
			case "axis":
				// The axis name may hold spaces, and only the last word is the value: "axis Left
				// Stick 0.5" sets "Left Stick" to 0.5; a single word has no space and throws,
				// which the catch below prints.
				Engine.SetAxis(Head(rest), float.Parse(Tail(rest), CultureInfo.InvariantCulture));
				break;
			case "button":
				Engine.PressButton(rest);
				break;
			case "joystick":
				// "none" leaves no joystick connected; any other text is the one joystick's name.
				Engine.JoystickNames = rest == "none" ? new string[0] : new string[] { rest };
				break;
			case "move":
				Move(rest);
				break;
			case "load":
				Application.LoadLevel(rest);
				break;
			case "record":
				Record(rest);
				break;
			case "playback":
				PlayBack(rest);
				break;
			case "robotc":
				// With nothing after "robotc" the array is empty and RunRobotc's args[0] throws,
				// which is printed as an error.
				RunRobotc(rest.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
				return !Engine.QuitRequested;
			default:
				output.WriteLine("unknown command: " + words[0]);
				return true;
			}
			// a second frame shows on the screen what the scripts' Updates made of the input
			Step(2);
		}
		catch (Exception e)
		{
			// A failing command prints its exception and skips its frames, and the loop goes on to
			// the next line.
			output.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
		}
		// False here ends Run.
		return !Engine.QuitRequested;
	}

	// Runs the frames, and one more while the last one loaded a scene, so that the new scene has started and drawn
	public void Step(int frames)
	{
		bool loaded = false;
		// Runs the requested frames, then up to five more for as long as the last frame loaded a
		// scene; with frames 1 and a load in frame 0, i reaches 1, which fails i < 1 but passes
		// loaded && i < 6, so a second frame runs.
		for (int i = 0; (i < frames || loaded && i < frames + 5) && !Engine.QuitRequested; i++)
		{
			float sinceLoad = Time.timeSinceLevelLoad;
			Engine.Frame();
			// timeSinceLevelLoad starts over at a load, so a value that didn't grow past the one
			// before the frame means this frame loaded a scene.
			loaded = Time.timeSinceLevelLoad <= sinceLoad;
		}
		// Reports even when no frame ran, as with frames 0 or after a quit.
		Report();
	}

	// Prints the log lines printed since the last report and the values that changed
	void Report()
	{
		// If Engine.Printed got shorter than what has been printed, printing starts over from its
		// first line.
		if (printed > Engine.Printed.Count)
			printed = 0;
		for (; printed < Engine.Printed.Count; printed++)
			output.WriteLine(Engine.Printed[printed]);

		foreach (KeyValuePair<string, string> entry in Status())
		{
			string old;
			// Prints a key that is new or whose value differs; a key that drops out of the list
			// prints nothing and stays in shown, so it isn't printed again if it returns
			// unchanged.
			if (!shown.TryGetValue(entry.Key, out old) || old != entry.Value)
				output.WriteLine(entry.Key + ": " + entry.Value);
			shown[entry.Key] = entry.Value;
		}
		if (Engine.QuitRequested)
			output.WriteLine("quit");
	}

	/// <summary>
	/// The entries in the order Report prints them; each key can be compared with the same key in
	/// the previous report.
	/// </summary>
	List<KeyValuePair<string, string>> Status()
	{
		List<KeyValuePair<string, string>> status = new List<KeyValuePair<string, string>>();
		status.Add(Entry("scene", Scenes.Names[Application.loadedLevel]));
		status.Add(Entry("session", Session.current.GetType().Name + (Session.current.IsOnline() ? " " + Session.current.GetUserFullName() : string.Empty)));
		// Only the slugs of badges the current user has passed, joined with commas.
		status.Add(Entry("badges", string.Join(", ", Session.current.GetAchievements().Where(a => a.passed).Select(a => a.slug).ToArray())));
		status.Add(Entry("robotc", BinderData.EmulatorState + ", platform " + BinderData.PlatformType));
		// The selection is listed only with a known platform and both a current platform and robot
		// set.
		if (BinderData.PlatformType != TPlatformType.URAI_UNKNOWN && PlatformInfo.current != null && RobotInfo.current != null)
		{
			status.Add(Entry("selected", RobotInfo.current.name + " / " + LevelInfo.current.name + " / " +
				(LevelInfo.currentStartingPoint == null ? "none" : LevelInfo.currentStartingPoint.name)));
		}
		status.Add(Entry("cameras", string.Join(", ", Object.FindObjectsOfType<Camera>().Where(c => c.enabled).Select(c => c.name).ToArray())));
		ChallengeManager cm = (ChallengeManager)Object.FindObjectOfType(typeof(ChallengeManager));
		if (cm != null && cm.currentRobot != null)
			status.Add(Entry("robot", cm.currentRobot.name + " at " + Format(cm.currentRobot.transform.position)));
		RobotPuppet[] puppets = Object.FindObjectsOfType<RobotPuppet>();
		// Puppets are numbered from 1 in the order FindObjectsOfType returns them.
		for (int i = 0; i < puppets.Length; i++)
		{
			status.Add(Entry("puppet " + (i + 1), puppets[i].name + " at " + Format(puppets[i].transform.position) + ", " + string.Join(", ",
				puppets[i].FindComponentsInDescendents<RobotJoint>().Select(j => j.name + " " + Format(j.Position)).ToArray())));
		}
		foreach (RobotMotor motor in Object.FindObjectsOfType<RobotMotor>().Where(m => m.enabled))
			status.Add(Entry("motor " + motor.name, "command " + Format(motor.command) + ", position " + Format(motor.Position)));
		return status;
	}

	static KeyValuePair<string, string> Entry(string key, string value)
	{
		return new KeyValuePair<string, string>(key, value);
	}

	// Clicks the control drawn last with that text, image, style, name or tooltip (controls before labels), or #n, or at x y
	void Click(string what, int button)
	{
		IList<ScreenItem> screen = Engine.Screen;
		ScreenItem item = null;
		// "#n" is an index from the screen command; an index out of range throws instead of being
		// read as coordinates.
		if (what.StartsWith("#"))
		{
			item = screen[int.Parse(what.Substring(1))];
		}
		else
		{
			// An item matches when any of its five names equals the text, ignoring case; a null
			// name never matches.
			IEnumerable<ScreenItem> named = screen.Where(s => Names(s).Any(n => string.Equals(n, what, StringComparison.OrdinalIgnoreCase)));
			// With a button and a label both reading "Start", the button is clicked; with no
			// clickable match, the last match of any kind is taken.
			item = named.LastOrDefault(s => clickable.Contains(s.kind)) ?? named.LastOrDefault();
		}
		if (item != null)
		{
			// Clicks the centre of the item's rectangle.
			Engine.Click(item.rect.center.x, item.rect.center.y, button);
			return;
		}
		// Only when no item matched is the text read as two invariant-culture numbers, "x y".
		string[] xy = what.Split(' ');
		float x, y;
		if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) &&
			float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
		{
			Engine.Click(x, y, button);
			return;
		}
		throw new ArgumentException("nothing on the screen is " + what);
	}

	static string[] Names(ScreenItem s)
	{
		return new string[] { s.text, s.image, s.style, s.name, s.tooltip };
	}

	void Move(string rest)
	{
		string[] words = rest.Split(' ');
		int n = words.Length;
		// The last three words are x, y and z and the rest is the object's name: "move Red Block 0
		// 0.1 0" finds "Red Block"; with fewer than three words, Join gets a negative count and
		// throws.
		GameObject go = Find(string.Join(" ", words, 0, n - 3));
		go.transform.position = new Vector3(Number(words[n - 3]), Number(words[n - 2]), Number(words[n - 1]));
	}

	// What a level's inspector sets: a Recorder on BrainCube writing the robot's serializer to a file in the persistent folder
	void Record(string file)
	{
		GameObject brain = GameObject.Find("BrainCube");
		Recorder recorder = brain.GetComponent<Recorder>();
		// "stop" only switches recording off; the Recorder stays on BrainCube and the next record
		// reuses it.
		if (file == "stop")
		{
			if (recorder != null)
				recorder.record = false;
			return;
		}
		if (recorder == null)
			recorder = brain.AddComponent<Recorder>();
		recorder.filename = Path.Combine(Application.persistentDataPath, file);
		// Needs a current robot with a RobotSerializer, otherwise this throws and the command
		// prints an error.
		recorder.sources = new GameObjectSerializer[] { brain.GetComponent<ChallengeManager>().currentRobot.GetComponent<RobotSerializer>() };
		recorder.record = true;
	}

	// A remote robot at the start point, and a Playback on BrainCube that moves it as the file recorded
	void PlayBack(string file)
	{
		GameObject brain = GameObject.Find("BrainCube");
		Transform start = ChallengeStart.FindStartingPointTransform(LevelInfo.currentStartingPoint);
		GameObject puppet = brain.GetComponent<ChallengeManager>().SpawnRemotePlayer(RobotInfo.current.model, start.position, start.rotation);
		// Each playback spawns another puppet and adds another Playback component.
		Playback playback = brain.AddComponent<Playback>();
		playback.filename = Path.Combine(Application.persistentDataPath, file);
		playback.puppets = new GameObjectPuppet[] { puppet.GetComponent<RobotPuppet>() };
		playback.playback = true;
	}

	void RunRobotc(string[] args)
	{
		switch (args[0])
		{
		case "connect":
			Robotc.Connect();
			break;
		case "run":
			Robotc.Run();
			break;
		case "pause":
			Robotc.Pause();
			break;
		case "stop":
			Robotc.Stop();
			break;
		case "download":
			Robotc.Download();
			break;
		case "platform":
			BinderData.PlatformType = (TPlatformType)Enum.Parse(typeof(TPlatformType), args[1], true);
			break;
		case "led":
			Robotc.SetLED(int.Parse(args[1]), int.Parse(args[2]), int.Parse(args[3]), int.Parse(args[4]));
			break;
		case "motor":
			// motor <channel> <command> [mode] [set point] [brake mode]
			BinderData.Motor motor = new BinderData.Motor(int.Parse(args[1]));
			// Sends the channel and the command right away; the words after it then set the Motor
			// object's fields.
			Robotc.SetMotor(motor.ChannelIndex, int.Parse(args[2]));
			foreach (string arg in args.Skip(3))
			{
				int setPoint;
				TBinderMotorMode mode;
				// Each extra word is classed by its form, so order doesn't matter: an integer is
				// the set point, a TBinderMotorMode name the mode, and anything else must be a
				// TMotorBrakeModes name or Enum.Parse throws.
				if (int.TryParse(arg, out setPoint))
					motor.SetPoint = setPoint;
				else if (Enum.TryParse(arg, true, out mode))
					motor.Mode = mode;
				else
					motor.Brake = (TMotorBrakeModes)Enum.Parse(typeof(TMotorBrakeModes), arg, true);
			}
			break;
		case "sensors":
			// Changes nothing; it only runs the frame below and then prints the readings.
			break;
		default:
			throw new ArgumentException("unknown robotc command " + args[0]);
		}
		// One frame so the change takes effect and Report prints what it changed.
		Step(1);
		if (args[0] == "sensors")
		{
			// Read after the frame, so the lines show the readings of that frame.
			foreach (string line in Robotc.Sensors())
				output.WriteLine(line);
		}
	}

	// Prints the object's place and the public fields and properties of its components
	void Show(string name)
	{
		GameObject go = Find(name);
		output.WriteLine(go.name + " at " + Format(go.transform.position) + (go.activeInHierarchy ? string.Empty : " (inactive)"));
		foreach (Component c in go.GetComponents(typeof(Component)))
		{
			// The header line already gives the position.
			if (c is Transform)
				continue;
			List<string> values = new List<string>();
			if (c is Behaviour)
				values.Add("enabled=" + ((Behaviour)c).enabled);
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				values.Add(f.Name + "=" + Format(f.GetValue(c)));
			foreach (PropertyInfo p in c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				// Skips unreadable and indexed properties and those declared by Unity's Object,
				// Component, Behaviour and MonoBehaviour, leaving the properties of the
				// component's own types.
				if (!p.CanRead || p.GetIndexParameters().Length > 0 || p.DeclaringType == typeof(Object) || p.DeclaringType == typeof(Component) ||
					p.DeclaringType == typeof(Behaviour) || p.DeclaringType == typeof(MonoBehaviour))
					continue;
				try
				{
					// A getter that throws comes back wrapped in TargetInvocationException, and
					// that property is left out.
					values.Add(p.Name + "=" + Format(p.GetValue(c, null)));
				}
				catch (TargetInvocationException)
				{
				}
			}
			output.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", values.ToArray()));
		}
	}

	// The object of that name in the scene, else the first whose name starts with it (a robot's clone)
	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			// The exact-name search runs first; a prefix match ignores case and takes the first in
			// FindObjectsOfType's order.
			Transform t = Object.FindObjectsOfType<Transform>().FirstOrDefault(x => x.name.StartsWith(name, StringComparison.OrdinalIgnoreCase));
			go = t != null ? t.gameObject : null;
		}
		// The ArgumentException reaches Execute's catch and is printed there.
		if (go == null)
			throw new ArgumentException("no object " + name);
		return go;
	}

	static string Format(object value)
	{
		// A destroyed object still passes the "is Object" test but is false as a bool, so it
		// prints "null"; an object with an empty name prints its type's name.
		if (value is Object)
			return !(Object)value ? "null" : ((Object)value).name != string.Empty ? ((Object)value).name : value.GetType().Name;
		if (value is Quaternion)
			return ((Quaternion)value).eulerAngles.ToString();
		if (value is Bounds)
			return "center " + ((Bounds)value).center + " size " + ((Bounds)value).size;
		if (value == null)
			return "null";
		// Strings are caught before IEnumerable, which would otherwise list their characters.
		if (value is string)
			return "\"" + value + "\"";
		if (value is float)
			return float.IsNaN((float)value) ? "-" : ((float)value).ToString("0.###", CultureInfo.InvariantCulture);
		if (value is GUIStyle)
			return ((GUIStyle)value).name;
		if (value is IEnumerable)
			return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Take(12).Select(Format).ToArray()) + "]";
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	static string Head(string words)
	{
		return words.Substring(0, words.LastIndexOf(' '));
	}

	static string Tail(string words)
	{
		return words.Substring(words.LastIndexOf(' ') + 1);
	}

	static float Number(string word)
	{
		// Invariant culture, so "0.5" parses whatever the machine's locale.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}
}
