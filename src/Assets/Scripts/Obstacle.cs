/*
 * Fails the challenge with a hit message the first time a robot touches this object, by solid
 * contact or trigger.
 */
using UnityEngine;

public class Obstacle : RobotCollisionBehaviour {
    void OnCollisionEnter(Collision c) {
        OnTriggerEnter(c.collider);
    }
    
    void OnTriggerEnter(Collider c) {
        if (IsFirstRobotCollision(c)) {
		    ChallengeManager cm = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
            cm.FailedChallenge("You hit an Obstacle!");
        }    
    }
}
