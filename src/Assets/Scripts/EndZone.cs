/*
 * Ends the challenge when a robot enters it. If every Checkpoint is passed, it reports completion
 * once; otherwise it shows a not-finished popup and stays armed for another try.
 */
using UnityEngine;
using System.Linq;

public class EndZone : RobotCollisionBehaviour {

    public string achievement;

    private bool triggered;

    void Start() {
        triggered = false;
    }

    void OnCollisionEnter(Collision c) {
        OnTriggerEnter(c.collider);
    }
    
    void OnTriggerEnter(Collider c) {
        // Set only on success, so later contacts cannot report completion twice.
        if (triggered) {
            return;
        }
        if (CollisionEnterIsBeginRobot(c)) {
            // All returns true for an empty sequence, so a scene with no checkpoints completes on
            // first entry.
            if (FindObjectsOfType(typeof(Checkpoint)).Cast<Checkpoint>().All(x => x.passed))  {
                triggered = true;
			    ChallengeManager cm = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
                cm.CompletedChallenge(achievement);
            } else {
                ChallengeManager cm = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
                cm.ShowNotFinishedPopup();
            }
        }
    }

    void OnCollisionExit(Collision c) {
        OnTriggerExit(c.collider);	
    }

    void OnTriggerExit(Collider c) {
        CollisionExitIsRobot(c);
    }
}                
