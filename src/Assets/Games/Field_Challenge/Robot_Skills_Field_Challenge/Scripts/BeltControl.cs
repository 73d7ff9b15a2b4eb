/*
 * Steers a conveyor belt toward one of six stop zones chosen by the LED color, by broadcasting
 * Belt_On packets with a signed speed through the shared Messenger and Belt_Off once the robot is
 * centered. Each frame Update switches between fast (0.8) and slow (0.3) speed around a 0.5 unit
 * radius of the target zone, keeps only the target zone visible, maps the LED color to a zone
 * index and calls findDistance. findDistance picks the belt direction from the robot's side of the
 * belt (sign of x) and from whether the zone is in group 0–2 or 3–5. Incoming packets update
 * direction, stopped state, target zone and robot.
 */
using UnityEngine;

public class BeltControl : MonoBehaviour 
{

	/// <summary>
	/// Zone index: 0–5 pick an entry of stopZones, and 6 is set for manual yellow/violet runs.
	/// </summary>
	public int currentStopZoneID;
	public Transform[] stopZones;
	/// <summary>
	/// Index findDistance last acted on; -1 makes the next call act even if the same zone is picked
	/// again.
	/// </summary>
	int prevID = -1;
	ChallengeManager cm;
	public LEDCurrentColor currentColor;
	bool isStopped;
	bool setTargetOnce;
	bool isStopping;
	/// <summary>
	/// True once the fast speed was sent, so the slow speed is broadcast once on entering 0.5 units
	/// rather than every frame.
	/// </summary>
	bool slowDown;
	/// <summary>
	/// Set by yellow/violet so that "none" stops the belt only after a manual run.
	/// </summary>
	bool manualSet;
	string ledColor;
	/// <summary>
	/// Last Belt_On speed; only its sign is read, to keep the current direction when changing
	/// speed.
	/// </summary>
	float direction;
	Transform robot;
	bool test;

	void Awake()
	{
		isStopped = true;
		currentColor = GetComponent<LEDCurrentColor>();
		Messenger.Instance.Subscribe(OnMessageRecieved);
		cm = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
		cm.RobotLoaded += OnRobotLoaded;
		// Catches a robot that was loaded before this subscribed to RobotLoaded.
		if(cm.currentRobot)
		{
			OnRobotLoaded(cm.currentRobot.transform);
		}
	}

	void OnRobotLoaded(Transform robot)
	{
		this.robot = robot;
	}

	void Update () 
	{
		// Example: with slowDown true and the robot 0.4 from the zone, ±0.3 is sent and the flag
		// clears; moving back past 0.5 sends ±0.8 and sets it again.
		if(!isStopped && currentStopZoneID < 6)
		{
			if(slowDown && Vector3.Distance(robot.position,stopZones[currentStopZoneID].position) <= 0.5f)
			{
				if(direction > 0)
				{
					Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_On, 0.3f) );	
				}
				else
				{
					Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_On, -0.3f) );	
				}

				slowDown = false;
			}
			else if(!slowDown && Vector3.Distance(robot.position,stopZones[currentStopZoneID].position) > 0.5f)
			{
				if(direction > 0)
				{
					Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_On, 0.8f) );	
				}
				else
				{
					Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_On, -0.8f) );	

				}

				slowDown = true;
			}
		}

		if(isStopping)
		{
			centerRobot(robot);
		}

		// Shows only the target zone, with its arrows off, and hides the rest; with index 6 every
		// zone is hidden.
		if(!isStopped && !setTargetOnce)
		{
			ledColor = currentColor.SendColor();
			foreach (Transform target in stopZones)
			{
				if(currentStopZoneID < 6)
				{
					if(stopZones[currentStopZoneID].name == target.name)
					{	
						target.GetComponent<StopZone>().ActivatArrows(false);
						target.active = true;
					}
					else
					{
						target.active = false;
					}
				}
				else
				{
					target.active = false;	
				}
			}

			setTargetOnce = true;

		}

		ledColor = currentColor.SendColor();
		// red and redViolet both select zone 5. findDistance ignores an unchanged index, so a
		// color held across frames yields one direction command.
		switch (ledColor)
		{
		    case "orange":
				manualSet = false;
				currentStopZoneID = 0;
				findDistance();

		        break;
		 	case "blueGreen":
				manualSet = false;
		      	currentStopZoneID = 1;
				findDistance();
		 		break;
			case "green":
				manualSet = false;
				currentStopZoneID = 2;
				findDistance();
				break;
			case "darkOrange":
				manualSet = false;
				currentStopZoneID = 3;
				findDistance();
				break;
			case "blue":
				manualSet = false;
				currentStopZoneID = 4;
				findDistance();
				break;
			case "red":
				manualSet = false;
				currentStopZoneID = 5;
				findDistance();
				break;
			case "redViolet":
				manualSet = false;
				currentStopZoneID = 5;
				findDistance();
				break;
		 	case "yellow":
		 		manualSet = true;
		 		currentStopZoneID = 6;
		 		prevID = -1;
		 		Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_On, -0.8f) );
		 		break;
		 	case "violet":
		 		manualSet = true;
		 		currentStopZoneID = 6;
		 		prevID = -1;
		 		Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_On, 0.8f) );
		 		break;
			case "none":
		 		// After a zone color the belt is left running for centerRobot to stop.
		 		if(manualSet)
		 		{
		 			Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_Off, 0) );
		 		}
		 		break;
		 }



		// Cleared every frame, so the visibility block above runs on each frame the belt is not
		// stopped.
		setTargetOnce = false;
	}

	public void OnMessageRecieved(MessagePacket Packet)
	{
		// Content must be a boxed float speed.
		if(Packet.Type == MessengerEventType.Belt_On)
		{
			direction = (float)Packet.Content;
			isStopped = false;
			setTargetOnce = false;
		}

		// Leaves manual mode and shows every zone with arrows on, ready for the next choice.
		if(Packet.Type == MessengerEventType.Belt_Off)
		{
			manualSet = false;
			setTargetOnce = true;
			isStopped = true;

			foreach (Transform target in stopZones)
			{
				target.active = true;
				target.GetComponent<StopZone>().ActivatArrows(true);
			}
		}

		if(Packet.Type == MessengerEventType.Activated_Arrow)
		{
			// Sets the target zone directly from an int index, without an LED color.
			currentStopZoneID = (int)Packet.Content;
		}

		if(Packet.Type == MessengerEventType.Pad_Stop)
		{
			// Pad_Stop supplies the robot Transform and starts the centering checks in Update.
			robot = (Transform)Packet.Content;
			isStopping = true;
		}

		if(Packet.Type == MessengerEventType.FindDistance)
		{
			findDistance();
		}
	}

	/// <summary>
	/// Stops only when the robot is within 0.1 of the zone and within 0.01 along z; e.g. a z gap of
	/// 0.02 keeps the belt running.
	/// </summary>
	void centerRobot(Transform robot)
	{
		if(currentStopZoneID < 6 && Mathf.Abs(Vector3.Distance(robot.position, stopZones[currentStopZoneID].position)) <= 0.1f)
		{
			if(Mathf.Abs(robot.position.z - stopZones[currentStopZoneID].position.z) <= 0.01f)
			{
				Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_Off, 0) );
				isStopping = false;
			}
		}
	}

	void findDistance()
	{
		// Acts only when the index changed since the last call, then records it.
		if(prevID != currentStopZoneID)
		{
			// Within 0.1 units no command is sent, whatever the z offset.
			if(currentStopZoneID < 6 && Mathf.Abs(Vector3.Distance(robot.position, stopZones[currentStopZoneID].position)) <= 0.1f)
			{
				if((robot.position.z - stopZones[currentStopZoneID].position.z) <= 0.05f)
				{
					return;
				}				
			}
			else
			{
				float speed;
				if(Vector3.Distance(robot.position,stopZones[currentStopZoneID].position) <= 0.5f)
				{
					speed = 0.3f;
				}
				else
				{
					speed = 0.8f;
				}

				// East side: zones 0–2 use Match, 3–5 MissMatch; the west side swaps them and
				// negates the speed.
				if(robot.position.x > 0) //check if robot is on east side of belt.
				{
					if(currentStopZoneID <= 2)
					{
						Match(speed);
					}
					else if(currentStopZoneID <= 5)
					{
						MissMatch(speed);
					}
					else
					{
						Debug.Log("Stop zone dne");
					}

				}
				else
				{
					if(currentStopZoneID <= 2)
					{
						MissMatch(-speed);
					}
					else if(currentStopZoneID <= 5)
					{
						Match(-speed);
					}
					else
					{
						Debug.Log("Stop zone dne");
					}
				}
			}

		}
		prevID = currentStopZoneID;
	}

	void Match(float speed)
	{
		// Sign follows robot z against zone z; e.g. robot z 1, zone z 3 gives -2, so Belt_On
		// -speed.
		float distance = robot.position.z - stopZones[currentStopZoneID].position.z;

		if(distance < 0)
		{
			Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_On, -speed) );	
		}
		else
		{
			Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_On, speed) );
		}
	}

	void MissMatch(float speed)
	{
		// Compares against the zone's z mirrored through zero; e.g. zone z 3 gives node -3, robot
		// z 1 gives 4, so Belt_On -speed.
		float node = -stopZones[currentStopZoneID].position.z;

		float distance = robot.position.z - node;
		if(distance <= 0)
		{
			Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_On, speed) );
		}
		else
		{
			Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_On, -speed) );
		}
	}
}
