/*
 * Broadcasts a Pad_Stop message when a robot enters the trigger, then stays latched until an exit
 * passes the end-robot check; enabling the component clears the latch.
 */
using UnityEngine;

public class StopZone : RobotCollisionBehaviour
{
	private bool once;
	
	public bool stopZone;

	void Awake()
	{
		once = false;

		Messenger.Instance.Subscribe(this.OnMessageRecieved);
	}

	void OnEnable()
	{
		// Re-enabling rearms the zone even if no robot has left.
		stopZone = false;
		once = false;
	}


	void OnTriggerEnter(Collider c)
	{
		if (CollisionEnterIsRobot(c) && once == false)
		{
			once = true;
			stopZone = true;
			Messenger.Instance.BroadCastMessageX(new MessagePacket(
				MessengerEventType.Pad_Stop, null));
		}
	}

	void OnTriggerExit(Collider c)
	{
		if(CollisionExitIsEndRobot(c) && once)
		{
			stopZone = false;
			once = false;
		}
	}

	public void ActivatArrows(bool activate)
	{
	}

	public void OnMessageRecieved(MessagePacket Packet)
	{
	}
}
