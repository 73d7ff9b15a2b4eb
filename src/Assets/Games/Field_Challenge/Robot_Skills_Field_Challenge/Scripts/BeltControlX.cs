/*
 * Belt steering like BeltControl, but Update reacts only when the LED color changes: it maps the
 * color to a zone index (6 meaning no zone), runs or stops the belt for manual colors, and
 * SetDestination shows the chosen zone and, unless its StopZone flag is set, sends a direction
 * through findDistance. While running, speed switches between speed1 and speed2 around 0.5 units,
 * and after a Pad_Stop centerRobot sends Belt_Off once the robot is within tolerance. After each
 * Belt_On, colorReset waits until no BeltLogicHandler holds a robot, then clears prevLEDColor so
 * the same color can trigger again.
 */
using UnityEngine;
using System.Linq;

public class BeltControlX : MonoBehaviour 
{
	/// <summary>
	/// Fast speed, used beyond 0.5 units and for yellow/violet runs; speed2 is used within 0.5
	/// units.
	/// </summary>
	public float speed1 = 0.8f;
	public float speed2 = 0.3f;

	public LEDCurrentColor currentColor;
	Transform robot;
	ChallengeManager cm;

	public Transform[] stopZones;

	bool beltOn;
	/// <summary>
	/// Copy of the chosen StopZone's stopZone flag; when true SetDestination sends no belt command.
	/// </summary>
	bool robotStopZone;
	bool isStopped;
	bool isStopping;
	bool slowDown;
	bool colorReset;

	string ledColor;
	string prevLEDColor;

	/// <summary>
	/// 0–5 select a zone, 6 means none; it starts at 6 so nothing is targeted before a color is
	/// read.
	/// </summary>
	int colorIdex;

	Transform currentStopZone;
	float currentSpeed;

	void Awake()
	{
		currentColor = GetComponent<LEDCurrentColor>();
		Messenger.Instance.Subscribe(OnMessageRecieved);
		cm = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
		cm.RobotLoaded += OnRobotLoaded;

		if(cm.currentRobot)
		{
			OnRobotLoaded(cm.currentRobot.transform);
		}

		ledColor = currentColor.SendColor();
		prevLEDColor = string.Empty;
		colorIdex = 6;
		isStopped = true;
		isStopping = false;
		slowDown = false;
		colorReset = false;
	}

	void OnRobotLoaded(Transform robot)
	{
		this.robot = robot;
	}

	public void OnMessageRecieved(MessagePacket Packet)
	{
		// Only arms centering; the robot Transform comes from RobotLoaded, not from the packet.
		if(Packet.Type == MessengerEventType.Pad_Stop)
		{
			isStopping = true;
		}

		// Belt_On cancels any pending centering and arms colorReset.
		if(Packet.Type == MessengerEventType.Belt_On)
		{
			colorReset = true;
			isStopped = false;
			isStopping = false;
			currentSpeed = (float)Packet.Content;
		}

		if(Packet.Type == MessengerEventType.Belt_Off)
		{
			isStopped = true;
			isStopping = false;
			currentSpeed = 0f;
		}
	}

	void Update () 
	{
		ledColor = currentColor.SendColor();
		// An unrecognized color leaves colorIdex unchanged, so SetDestination re-targets the
		// previous zone.
		if(ledColor != prevLEDColor)
		{
			prevLEDColor = ledColor;

			switch (ledColor)
			{
				case "orange":
					colorIdex = 0;
					break;
				case "blueGreen":
					colorIdex = 1;
					break;
				case "green":
					colorIdex = 2;
					break;
				case "darkOrange":
					colorIdex = 3;
					break;
				case "blue":
					colorIdex = 4;
					break;
				case "red":
					colorIdex = 5;
					break;
				case "redViolet":
					colorIdex = 5;
					break;
			 	case "yellow":
			 		Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_On, -speed1) );
					colorIdex = 6;
					break;
			 	case "violet":
			 		Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_On, speed1) );
			 		colorIdex = 6;
			 		break;
			 	case "none":
			 		Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_Off, 0) );
			 		colorIdex = 6;
			 		break;
			 }
			 SetDestination(colorIdex);

		}

		// Same fast/slow switching as BeltControl; returning to fast speed also cancels centering.
		if(!isStopped && colorIdex < 6)
		{
			if(slowDown && Vector3.Distance(robot.position,stopZones[colorIdex].position) <= 0.5f)
			{
				if(currentSpeed > 0)
				{
					Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_On, speed2) );	
				}
				else
				{
					Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_On, -speed2) );	
				}
				slowDown = false;
			}
			else if(!slowDown && Vector3.Distance(robot.position,stopZones[colorIdex].position) > 0.5f)
			{
				if(currentSpeed > 0)
				{
					Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_On, speed1) );	
				}
				else
				{
					Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_On, -speed1) );	

				}

				slowDown = true;
				isStopping = false;
			}
		}

		if(isStopping)
		{
			//Tell belt to stop belt once robot is within a certain accuracy.
			centerRobot(robot);
		}

		if(colorReset)
		{
			// Waits until no belt segment reports a robot, then forgets the last color so it is
			// re-read next frame.
			if(FindObjectsOfType(typeof(BeltLogicHandler)).Cast<BeltLogicHandler>().All(a => !a.robotInside))
			{
				colorReset = false;
				prevLEDColor = string.Empty;
			}
		}
	}

	void centerRobot(Transform robot)
	{
		// Requires 0.1 units overall and 0.01 along z before stopping.
		if(colorIdex < 6 && Mathf.Abs(Vector3.Distance(robot.position, stopZones[colorIdex].position)) <= 0.1f)
		{
			if(Mathf.Abs(robot.position.z - stopZones[colorIdex].position.z) <= 0.01f)
			{
				isStopping = false;
				isStopped = true;
				Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_Off, 0) );
			}
		}
	}

	void SetDestination(int stopZoneIndex)
	{
		// stopZones needs a seventh entry because index 6 is activated too.
		foreach (Transform target in stopZones)
		{
			target.active = false;
		}
		stopZones[stopZoneIndex].active = true;



		if(stopZoneIndex < 6)
		{
			robotStopZone = stopZones[stopZoneIndex].GetComponent<StopZone>().stopZone;
			if(!robotStopZone)
			{
				// With no robot on any belt, clears prevLEDColor so the color is re-handled each
				// frame until a robot arrives.
				if(FindObjectsOfType(typeof(BeltLogicHandler)).Cast<BeltLogicHandler>().All(a => !a.robotInside))
				{
					prevLEDColor = string.Empty;
					return;
				}
				findDistance();
			}
		}
	}

	void findDistance()
	{
		float speed;
		if(Mathf.Abs(Vector3.Distance(robot.position, stopZones[colorIdex].position)) <= 0.5f)
		{
			speed = speed2;
		}
		else
		{
			speed = speed1;
		}

		// East side: zones 0–2 use Match, 3–5 MissMatch; the west side swaps them and negates the
		// speed.
		if(robot.position.x > 0) //check if robot is on east side of belt.
		{
			if(colorIdex <= 2)
			{
				Match(speed);
			}
			else if(colorIdex <= 5)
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
			if(colorIdex <= 2)
			{
				MissMatch(-speed);
			}
			else if(colorIdex <= 5)
			{
				Match(-speed);
			}
			else
			{
				Debug.Log("Stop zone dne");
			}
		}
	}

	void Match(float speed)
	{
		// Negative gap (robot behind the zone on z) reverses the speed.
		float distance = robot.position.z - stopZones[colorIdex].position.z;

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
		// Gap measured to the zone's z negated; a gap ≤ 0 keeps the speed's sign.
		float node = -stopZones[colorIdex].position.z;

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
