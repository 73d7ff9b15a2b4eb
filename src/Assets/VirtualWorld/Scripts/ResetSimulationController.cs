/*
 * Maps the Start button to starting the program when paused and stopping it otherwise, and the
 * Back button to restarting the challenge.
 */
using UnityEngine;

public class ResetSimulationController : MonoBehaviour 
{
	ChallengeManager cm;
	
	void Awake()
	{
		cm = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
	}

	void Update() 
	{
		if (Input.GetButtonDown("Start"))
		{
			if (BinderData.EmulatorState == TEmulatorState.Paused)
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
