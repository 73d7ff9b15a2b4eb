/*
 * When a robot enters this trigger, broadcasts a belt speed of 0.8 or -0.8 depending on the pad
 * direction, then an arrow-activated message carrying this pad's ID.
 */
using UnityEngine;

public class ArrowActivation : RobotCollisionBehaviour 
{

	public Direction padDirection;
	public int ID;

	private void OnTriggerEnter(Collider c)
	{
		if (CollisionEnterIsRobot(c))
		{
			switch (padDirection)
			{
			case Direction.forward:
				Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_On, 0.8f) );
				break;
			case Direction.backward:
				Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Belt_On, -0.8f) );
				break;
			}

			// Sent for either direction, after any belt message.
			Messenger.Instance.BroadCastMessageX( new MessagePacket(MessengerEventType.Activated_Arrow, ID) );
		}
	}

	public enum Direction
	{
		forward,
		backward
	}
}
