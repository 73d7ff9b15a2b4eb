/*
 * Puts out a fire once the robot has stood still in its trigger for a random number of seconds.
 * Trigger events pick the target time and start or stop the waitTime timer, FixedUpdate resets the
 * timer on movement and does the one-time extinguish, and OnGUI shows the seconds left. With theme
 * set, the fire shrinks and the smoke grows while the robot is inside, then both ease back when it
 * leaves.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class FireRoom : RobotCollisionBehaviour
{
	public string slug;
	public bool theme;
	public int maxWaitTime = 7;
	public int minWaitTime = 3;
	private float targetWaitTime;
	public bool winAfterDestroy;
    public float maxLagtime = 2.0f;
	
	private Timer waitTime;
    private Timer lagTime;
	
	private bool once;
	private bool countDown;
	private bool gui;
	public ParticleSystem[] fireEmition;
    private Transform robot;
    private float fireEmitMax;
    private float smokeEmitMin;
    public Transform activateCheckPoint;

	void Awake ()
	{
		activateCheckPoint.active = false;
		
		countDown = false;
		if (theme){
		    // Initial particle sizes are stored as the targets to ease back to when the robot
		    // leaves.
		    fireEmitMax =	fireEmition[0].startSize;
		    smokeEmitMin =	fireEmition[1].startSize;
		
		if(Options.graphicsQualityLevel <= 1){
		   fireEmition[1].enableEmission = false;
		}
		}
		
		ChallengeManager mc = (ChallengeManager) FindObjectOfType(typeof(ChallengeManager));
		if(mc != null)
		mc.RobotLoaded+= OnRobotLoad;

		
		Random.seed = (int)Time.time;
		waitTime = new Timer();
        lagTime = new Timer();
		targetWaitTime = 0;
	}
   void OnRobotLoad(Transform robot){
        this.robot = robot;
    }

	void FixedUpdate ()
	{
			if(robot != null){
			// Any motion faster than 0.01 restarts the wait, so the robot must stand still to put
			// out the fire.
			if((Mathf.Abs(robot.rigidbody.velocity.magnitude) > 0.01)){
				lagTime.Stop();
				lagTime.Reset();
				waitTime.Reset();
				
			} 
		}
		if (HasRobotCollision() && waitTime > targetWaitTime && !once) {
			once = true;
			if (winAfterDestroy){
				activateCheckPoint.active = true;
				((ChallengeManager)FindObjectOfType(typeof(ChallengeManager))).Checkpoint(slug);
			}
			renderer.enabled = false;
			if(theme){
			foreach(ParticleSystem emit in fireEmition){
				emit.emissionRate = 0;
			}
			}
			// Zeroing the target also zeroes every Lerp factor below, which freezes particle sizes
			// and colors after extinguishing.
			targetWaitTime = 0;
            lagTime.Reset();
            lagTime.Start();
		}
		if(theme){
		if(countDown)
		{
			// Ease rates scale with targetWaitTime: with a 0.02 step and a target of 4, the fire
			// size moves 2% of the way to zero each step.
			fireEmition[0].startSize = Mathf.Lerp(fireEmition[0].startSize,0,Time.fixedDeltaTime*targetWaitTime/4);
			fireEmition[1].startSize = Mathf.Lerp(fireEmition[1].startSize,10f,Time.fixedDeltaTime*targetWaitTime*2);
			fireEmition[1].startColor = Color.Lerp(fireEmition[1].startColor,new Color32(174,174,174,240),Time.fixedDeltaTime*targetWaitTime);
		}
		else
		{
			fireEmition[0].startSize = Mathf.Lerp(fireEmition[0].startSize,fireEmitMax,Time.fixedDeltaTime*targetWaitTime);
			fireEmition[1].startSize = Mathf.Lerp(fireEmition[1].startSize,smokeEmitMin,Time.fixedDeltaTime*targetWaitTime);
			fireEmition[1].startColor = Color.Lerp(fireEmition[1].startColor,new Color32(80,80,80,240),Time.fixedDeltaTime*targetWaitTime);
		}
		}
		
	}

	void OnGUI()
	{
		if (gui){
			GUI.Label(new Rect(10,10,200,20),"Fire will be extinguished in: " + Mathf.Max(0,targetWaitTime - waitTime).ToString("0.0"));
		}
	}

	void OnTriggerEnter ( Collider c )
	{
        if ( CollisionEnterIsBeginRobot ( c ) ) {
						if (targetWaitTime == 0){
						gui = true;
							// Integer Random.Range excludes its upper bound, so the +1 makes
							// maxWaitTime reachable: the defaults give 3 to 7 seconds. Later
							// entries keep the target already chosen.
							targetWaitTime = Random.Range ( minWaitTime, maxWaitTime + 1);
						}
            countDown = true;
            waitTime.Start();
        }
    }
     void OnTriggerExit(Collider c){
        if ( CollisionExitIsEndRobot ( c ) ) {
        countDown = false;
        waitTime.Stop();
		gui = false;
        }
    }
}
