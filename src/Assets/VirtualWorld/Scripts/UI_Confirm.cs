using UnityEngine;

public class ResetSimulationController : MonoBehaviour 
{
	ChallengeManager cm;
	
	void Awake()
	{
		cm = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
	}

	void FixedUpdate() 
	{
		if (Input.GetButtonDown("Start"))
		{
			if (BinderData.EmulatorState == TEmulatorState.PAUSED)
			{
				RobotCControl.StartProgram();
			}
			else
			{
				RobotCControl.StopProgram();
			}
		}
		if (Input.GetButtonDown("Back"))
		{
			Debug.Log("Back");
			cm.RestartChallenge();
		}
	}
}
