/*
 * Moves rigidbodies inside this belt segment's trigger while the belt runs. Trigger events add the
 * robot's root rigidbody to objToMove and other rigidbodies to cubeToMove. Update sets
 * robotInside, asks once per robot stay for a FindDistance when the LED shows a stop-pad color,
 * and while moving pushes each tracked body along transform.forward, turns it toward
 * transform.right and, unless corner, pulls it onto the belt centerline. Belt_On/Belt_Off set
 * moving and speed; Reset with a robot present replaces this object with a fresh copy.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeltLogicHandler : RobotCollisionBehaviour 
{	
	//physics for moving robot
	public List<Rigidbody> objToMove = new List<Rigidbody>();
	/// <summary>
	/// Non-robot bodies; unlike objToMove, added without a duplicate check.
	/// </summary>
	private List<Rigidbody> cubeToMove = new List<Rigidbody>();
	
	bool moving;
	float speed;
	public bool corner;
	public bool robotInside;

	/// <summary>
	/// Limits the FindDistance request to once while stopped; cleared when stopped with no robot
	/// inside.
	/// </summary>
	bool once;

	//robot for positioning
	public Transform robot;

	//Current color for determining distance
	LEDCurrentColor curColor;
	ChallengeManager cm;

	string ledColor;
	string[] stopPadColors = {"orange", "blueGreen", "green", "darkOrange", "blue", "red", "redViolet"};
	List <string> colorList = new List<string>();

	void Awake()
	{
		speed = 0.0f;
		Messenger.Instance.Subscribe(OnMessageRecieved);
		cm = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
		curColor = (LEDCurrentColor)FindObjectOfType(typeof(LEDCurrentColor));
		cm.RobotLoaded += OnRobotLoaded;
		if(cm.currentRobot)
		{
			OnRobotLoaded(cm.currentRobot.transform);
		}
		foreach (string color in stopPadColors)
		{
			colorList.Add(color);
		}
	}

	void OnRobotRestart(Transform robot)
	{
		this.robot = robot;
	}

	void OnRobotLoaded(Transform robot)
	{
		this.robot = robot;
	}

	//called upon collision with other Rigidbodies
	void OnTriggerEnter(Collider c)
	{
		if(CollisionEnterIsRobot(c))
		{
			// A robot's colliders share one root rigidbody, so the check keeps one entry per
			// robot.
			if(!objToMove.Contains(c.transform.root.rigidbody))
			{
				objToMove.Add(c.transform.root.rigidbody);
			}		
		}
		else if(c.transform.rigidbody != null)
		{
			cubeToMove.Add(c.transform.rigidbody);
		}
	}

	void OnTriggerExit(Collider c)
	{
		if(CollisionExitIsRobot(c))
		{
			if(objToMove.Contains(c.transform.root.rigidbody))
			{
				// The robot is released and dropped only when CollisionExitIsEndRobot also holds.
				if(CollisionExitIsEndRobot(c))
				{
					c.transform.root.rigidbody.constraints = RigidbodyConstraints.None;
					objToMove.Remove(c.transform.root.rigidbody);
				}
			}	
		}
		else
		{
			cubeToMove.Remove(c.transform.rigidbody);
		}
	}


	void Update () 
	{
		if(objToMove.Count > 0)
		{
			robotInside = true;
		}
		else
		{
			robotInside = false;
		}

		if(!moving && !once)
		{
			// Only stop-pad colors request a direction; manual colors run the belt themselves.
			if(objToMove.Count > 0 && colorList.Contains(curColor.SendColor()))
			{
				Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.FindDistance, null) );
			}
			once = true;
		}

		if(!moving && objToMove.Count == 0)
		{
			once = false;
		}

		if(moving)
		{
			foreach(Rigidbody target in objToMove)
			{
				// Keeps the robot upright and at its height while velocity drives it.
				target.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY; 

				//Set robot y Euler to zero to make sure forward direction is 0.
				target.transform.eulerAngles = new Vector3(0,target.transform.eulerAngles.y,0);

				//Move robot forward along belt
				target.velocity = speed * transform.forward;

				//point robot in forward direction
				Vector3 dirTo = transform.right;

				// RotateTowards takes radians, so the turn is capped at 4 rad/s; at 60 fps step is
				// about 0.067.
				float step = 4f * Time.deltaTime;

				Vector3 newDir = Vector3.RotateTowards(target.transform.forward, dirTo, step, 0.0f);

				target.transform.rotation = Quaternion.LookRotation(newDir);

				//if corner do not move position towards middle of belt
				if(!corner)
				{
					//for regular belt, aline robot to trainsform.forward beltline.
					Vector3 v = target.transform.position - transform.position;
					// Projects the robot onto the belt axis: c is the nearest point on the line
					// through this segment along forward, at belt height, and Slerp moves it about
					// step of the way each frame.
					float dist = Vector3.Dot(v, transform.forward);
					Vector3 c = transform.position + dist * transform.forward;
					c.y = transform.position.y;
					target.transform.position = Vector3.Slerp(target.transform.position, c, step);
				}


			}


			foreach(Rigidbody target in cubeToMove)
			{
				// Same constraints as robots, but the object's tilt is left as is.
				target.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY; 

				//Move object forward along belt
				target.velocity = speed * transform.forward;

				//point object in forward direction
				Vector3 dirTo = transform.right;

				float step = 4f * Time.deltaTime;

				Vector3 newDir = Vector3.RotateTowards(target.transform.forward, dirTo, step, 0.0f);

				target.transform.rotation = Quaternion.LookRotation(newDir);

				//if corner do not move position towards middle of belt
				if(!corner)
				{
					//for regular belt, aline object to trainsform.forward beltline.
					Vector3 v = target.transform.position - transform.position;
					float dist = Vector3.Dot(v, transform.forward);
					Vector3 c = transform.position + dist * transform.forward;
					c.y = transform.position.y;
					target.transform.position = Vector3.Slerp(target.transform.position, c, step);
				}

			}

		}
		else
		{
			// With the belt stopped, tracked bodies move freely again.
			foreach(Rigidbody target in objToMove)
			{
				target.constraints = RigidbodyConstraints.None; 
			}
			foreach(Rigidbody target in cubeToMove)
			{
				target.constraints = RigidbodyConstraints.None; 
			}
		}


	}

	public void OnMessageRecieved(MessagePacket Packet)
	{
		if(Packet.Type == MessengerEventType.Belt_On)
		{
			moving = true;
			speed = (float)Packet.Content;
		}

		if(Packet.Type == MessengerEventType.Belt_Off)
		{
			moving = false;
			speed = 0f;
		}

		if(Packet.Type == MessengerEventType.Reset)
		{
			moving = false;

			// Reset acts only with a robot inside: it clones this object at the same place and
			// parent, then unsubscribes and destroys itself, so the clone starts with empty lists
			// and subscribes in its own Awake.
			if(objToMove.Count >= 1)
			{
				foreach(Rigidbody target in objToMove)
				{
					target.constraints = RigidbodyConstraints.None; 
				}
				objToMove.Clear();

				GameObject restart = (GameObject)Instantiate(gameObject, transform.position, transform.rotation);
				restart.name = gameObject.name;
				restart.transform.parent = transform.parent;
				Messenger.Instance.UnSubscribe(OnMessageRecieved);
				cm.RobotLoaded -= OnRobotLoaded;
				Destroy(gameObject);
			}
		}
	}
}
