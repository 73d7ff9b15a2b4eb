/*
 * Destroys its own game object once a robot collider enters its trigger.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class DestoryOnCollision : RobotCollisionBehaviour
{
		void OnTriggerEnter ( Collider c )
		{
				if ( IsRobotCollision ( c ) ) {
						Destroy ( gameObject );
				}
		}
}
