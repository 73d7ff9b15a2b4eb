/*
 * Marks itself passed and reports its achievement to the scene's ChallengeManager when a robot
 * first touches it; EndZone reads passed on every checkpoint.
 */
using UnityEngine;

public class Checkpoint : RobotCollisionBehaviour {
    public string achievement;

    public bool passed;

    void Start() {
        passed = false;
    }

    void OnCollisionEnter(Collision c) {
        OnTriggerEnter(c.collider);
    }
    
    void OnTriggerEnter(Collider c) {      
        if (IsFirstRobotCollision(c)) {
		    ChallengeManager cm = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
            cm.Checkpoint(achievement);
            passed = true;
        }
    }
}                
