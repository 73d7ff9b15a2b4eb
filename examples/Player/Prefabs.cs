// The host that stands in for Unity's prefab assets: robot models built from their XML, the field's cubes and the toolkit's markers.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public static class Prefabs
{
	public static void Register()
	{
		foreach (string folder in Directory.GetDirectories(Path.Combine(Engine.DataPath, "Resources", "robots")))
		{
			XElement robot = XDocument.Load(Path.Combine(folder, "robot.xml")).Root.Element("robot");
			Engine.AddPrefab((string)robot.Element("model").Attribute("src"), delegate { return Robot(robot); });
		}
		foreach (Block.Color color in new Block.Color[] { Block.Color.Red, Block.Color.Green, Block.Color.Blue })
		{
			Block.Color c = color;
			Engine.AddPrefab("Prefabs/" + c + " Block", delegate { return Cube(c + " Block", c, Vector3.zero); });
		}
		Engine.AddPrefab("Prefabs/Waypoint", Waypoint);
		Engine.AddPrefab("Prefabs/Label", delegate { return Label("Label"); });
		Engine.AddPrefab("Prefabs/Label Left", delegate { return Label("Label Left"); });
		Engine.AddPrefab("Prefabs/Label Right", delegate { return Label("Label Right"); });
		Engine.AddPrefab("Prefabs/Line", delegate { return Line("Line"); });
		Engine.AddPrefab("Prefabs/Heading Line", delegate { return Line("Heading Line"); });
		foreach (string arrow in new string[] { "Forward Arrow", "Backward Arrow", "Double Arrow" })
		{
			string name = arrow;
			Engine.AddPrefab("Prefabs/" + name, delegate
			{
				GameObject go = new GameObject(name);
				Shape(go, new Vector3(0.02f, 0.02f, 0.1f), Color.yellow, false);
				return go;
			});
		}
	}

	public static GameObject Load(string path)
	{
		return Resources.Load<GameObject>(path);
	}

	// A robot model as its XML describes it: the chassis, a child a motor and a child a sensor with the component of
	// the sensor's type. The drive motors turn wheels, a claw or clamp grips cubes (on the arm when there is one),
	// a plow slides up and down, an arm turns through gears; the clamp's joint is animated, the plow's prismatic.
	public static GameObject Robot(XElement xml)
	{
		string name = (string)xml.Attribute("name");
		GameObject root = new GameObject(name);
		root.AddComponent<RobotControl>();
		root.AddComponent<Rigidbody>();
		Shape(root, new Vector3(0.2f, 0.08f, 0.24f), Color.grey, true, new Vector3(0, 0.07f, 0));

		GameObject arm = null;
		foreach (XElement m in xml.Element("motors").Elements("Motor"))
		{
			string motor = (string)m.Attribute("name");
			if (motor.StartsWith("left") || motor.StartsWith("right"))
			{
				GameObject wheel = Part(motor, root, new Vector3(motor.StartsWith("left") ? -0.115f : 0.115f, 0.032f, 0), Vector3.right, 0, 0);
				Shape(wheel, new Vector3(0.025f, 0.064f, 0.064f), Color.black, false);
				wheel.AddComponent<WheelCollider>().radius = 0.032f;
				wheel.AddComponent<ConstrainRotation>();
			}
			else if (motor.Contains("claw") || motor.Contains("clamp"))
			{
				GameObject gripper = Part(motor, arm ?? root, arm != null ? new Vector3(0, -0.07f, 0.12f) : new Vector3(0, 0.05f, 0.15f), Vector3.up, 0, 60);
				GameObject claw = new GameObject("claw");
				claw.transform.parent = gripper.transform;
				claw.transform.localPosition = new Vector3(0, 0, 0.04f);
				BoxCollider grip = claw.AddComponent<BoxCollider>();
				grip.size = new Vector3(0.08f, 0.06f, 0.06f);
				grip.isTrigger = true;
				HoldObject hold = claw.AddComponent<HoldObject>();
				hold.grippers = new RobotJoint[] { gripper.GetComponent<RobotJoint>() };
				hold.thresholds = new float[] { 30 };
			}
			else if (motor.Contains("plow"))
			{
				// a pinion on a rack: one gear
				GameObject plow = Part(motor, root, Vector3.zero, Vector3.up, 0, 0.05f);
				plow.GetComponent<RobotMotor>().gears = new List<RobotMotor.Gear> { RobotMotor.Gear.Small };
				Shape(plow, new Vector3(0.24f, 0.06f, 0.02f), Color.grey, false, new Vector3(0, 0.03f, 0.15f));
			}
			else
			{
				// the arm rests with the gripper at the height of a cube and lifts it turning backwards
				arm = Part(motor, root, new Vector3(0, 0.12f, 0.06f), Vector3.right, -90, 10);
				arm.GetComponent<RobotMotor>().gears = new List<RobotMotor.Gear> { RobotMotor.Gear.Small, RobotMotor.Gear.Large };
				Shape(arm, new Vector3(0.04f, 0.03f, 0.14f), Color.grey, false, new Vector3(0, 0, 0.06f));
			}
		}

		foreach (XElement s in xml.Element("sensors").Elements("Sensor"))
		{
			string sensor = (string)s.Attribute("name");
			GameObject go = new GameObject(sensor);
			go.transform.parent = root.transform;
			switch ((string)s.Attribute("type"))
			{
			case "LED":
				go.transform.localPosition = new Vector3(0, 0.12f, -0.08f);
				Shape(go, new Vector3(0.03f, 0.01f, 0.03f), new Color(0.375f, 0.375f, 0.375f), false);
				go.AddComponent<RGB_LED>().ledRenderer = go.GetComponent<Renderer>();
				break;
			case "Light":
				go.transform.localPosition = new Vector3(0, 0.03f, 0.14f);
				go.transform.localRotation = Quaternion.Euler(90, 0, 0);
				go.AddComponent<RobotLightSensor>().sensorElements = new RobotLightSensorElement[] { go.AddComponent<RobotLightSensorElement>() };
				go.GetComponent<Camera>().fieldOfView = 20;
				break;
			case "Gyro":
				go.transform.localPosition = new Vector3(0, 0.1f, 0);
				go.AddComponent<GyroSensor>();
				break;
			case "Sonar":
				go.transform.localPosition = new Vector3(0, 0.1f, 0.13f);
				go.AddComponent<SonarSensor>();
				break;
			case "IR":
				go.transform.localPosition = new Vector3(0, 0.08f, 0.13f);
				go.AddComponent<IRSeeker>();
				break;
			case "Encoder":
				Measure(go, root, sensor, "Encoder").AddComponent<RobotEncoder>().measuredJoint = Measured(root, sensor, "Encoder");
				break;
			case "Potentiometer":
				Potentiometer potentiometer = Measure(go, root, sensor, "Potentiometer").AddComponent<Potentiometer>();
				potentiometer.measuredJoint = Measured(root, sensor, "Potentiometer");
				potentiometer.scale = 15.394737f;
				potentiometer.zeroPoint = -133;
				break;
			}
		}

		if (name.StartsWith("Clawbot"))
		{
			GameObject tray = new GameObject("iqAttachment_rearTray");
			tray.transform.parent = root.transform;
			tray.transform.localPosition = new Vector3(0, 0.1f, -0.13f);
			Shape(tray, new Vector3(0.12f, 0.04f, 0.06f), Color.grey, false);
			tray.SetActive(false);
		}
		return root;
	}

	// A motor's part, a body joined to its parent's body about or along the axis within min and max (none when equal),
	// driven by its motor: a plow slides, a clamp is animated, the rest turn on hinges
	static GameObject Part(string name, GameObject parent, Vector3 position, Vector3 axis, float min, float max)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = position;
		RobotJoint joint;
		Joint body;
		if (name.Contains("plow"))
		{
			PhysicsPrismaticJoint slide = go.AddComponent<PhysicsPrismaticJoint>();
			slide.minPos = min;
			slide.maxPos = max;
			joint = slide;
			body = go.GetComponent<ConfigurableJoint>();
		}
		else if (name.Contains("clamp"))
		{
			AnimationJoint animated = go.AddComponent<AnimationJoint>();
			animated.axis = axis;
			animated.jointType = RobotJoint.Type.Rotational;
			animated.positionScale = max;
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			go.GetComponent<Animation>().clip = clip;
			joint = animated;
			body = null;
		}
		else
		{
			joint = go.AddComponent<PhysicsJoint>();
			HingeJoint hinge = go.GetComponent<HingeJoint>();
			JointLimits limits = hinge.limits;
			limits.min = min;
			limits.max = max;
			hinge.limits = limits;
			hinge.useLimits = max > min;
			body = hinge;
		}
		if (body != null)
		{
			body.axis = axis;
			body.connectedBody = parent.GetComponent<Rigidbody>();
		}
		RobotMotor motor = name.StartsWith("left") || name.StartsWith("right") ? go.AddComponent<RobotMotor>() : go.AddComponent<PositionedMotor>();
		motor.motor = RobotMotor.MotorType.VexIQMotor;
		motor.drivenJoints = new RobotJoint[] { joint };
		return go;
	}

	// Encoders and potentiometers sit on the motor they measure: leftEncoder on leftMotor, armPotentiometer on armMotor
	static GameObject Measure(GameObject sensor, GameObject root, string name, string kind)
	{
		sensor.transform.parent = Measured(root, name, kind).transform;
		sensor.transform.localPosition = Vector3.zero;
		return sensor;
	}

	static RobotMotor Measured(GameObject root, string name, string kind)
	{
		string motor = name.Replace(kind, "Motor");
		return root.FindComponentsInDescendents<RobotMotor>().FirstOrDefault(m => m.name == motor) ?? root.FindComponentInDescendents<RobotMotor>();
	}

	// A box of that size and colour on the object: its renderer's mesh and, unless told otherwise, its collider
	public static BoxCollider Shape(GameObject go, Vector3 size, Color color, bool collide = true, Vector3 center = default(Vector3))
	{
		Mesh mesh = new Mesh();
		mesh.bounds = new Bounds(center, size);
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		go.AddComponent<MeshRenderer>().material.color = color;
		if (!collide)
			return null;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center;
		return box;
	}

	public static GameObject Cube(string name, Block.Color color, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.tag = "Grabbable";
		go.transform.position = position;
		Shape(go, new Vector3(0.05f, 0.05f, 0.05f), color == Block.Color.Red ? Color.red : color == Block.Color.Green ? Color.green : Color.blue);
		go.AddComponent<Rigidbody>();
		go.AddComponent<Block>().color = color;
		go.AddComponent<HeldObject>();
		// an ID of its own, as a scene's grabbable objects have, by which HoldObject records what it holds
		int id = Object.FindObjectsOfType<SharedObjectProperties>().Length + 1;
		go.AddComponent<SharedObjectProperties>().ID = id;
		go.AddComponent<BoundPosition>();
		return go;
	}

	static GameObject Waypoint()
	{
		GameObject go = new GameObject("Waypoint");
		GameObject marker = new GameObject("Marker");
		marker.transform.parent = go.transform;
		Shape(marker, new Vector3(0.03f, 0.01f, 0.03f), Color.cyan, false);
		return go;
	}

	static GameObject Label(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<GUIText>();
		go.AddComponent<GUITexture>();
		go.AddComponent<ObjectLabel>();
		return go;
	}

	static GameObject Line(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<LineRenderer>();
		return go;
	}
}
