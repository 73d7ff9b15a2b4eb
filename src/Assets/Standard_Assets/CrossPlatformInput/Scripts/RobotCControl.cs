/*
 * Drives a RobotC emulator through the static BinderData state from a Unity scene. Stop, pause and
 * start requests are sent only when the emulator is not already in the target state. Starting
 * while disconnected shows a popup instead. While this component lives, it marks the simulation
 * Running every frame and restarts the challenge when BinderData reports a reset. Quitting or
 * destroying the component stops both the program and the simulation.
 */
using UnityEngine;

// Put this script on the RobotC Controller
public class RobotCControl : MonoBehaviour {
    
    public bool resetLevelOnProgramDownload = true;

	// Current Emulator State + Getter Property
    public static TEmulatorState state {
        get { return BinderData.EmulatorState; }
    }

	void Awake() {
        Debug.Log("Initializing RobotC");
        StopProgram();
        // Added this so that the simulator would pick up on the last target changes of the Simulator when the Play button turned Red
        BinderData.SimulationState = TSimulationState.Running;
	}

	public static void StopProgram() {
		if(state!=TEmulatorState.Stopped) {
            Debug.Log("Stopping program");
            BinderData.RequestEmulatorState(TEmulatorState.Stopped);
        }
    }

	public static void PauseProgram() {
		if(state!=TEmulatorState.Paused) {
			Debug.Log("Pausing program");
            BinderData.RequestEmulatorState(TEmulatorState.Paused);
        }
    }

	public static void StartProgram() {
		// Checked first, so no run request is sent while no emulator is connected; the
		// ChallengeManager may be absent, hence the null check.
		if (state == TEmulatorState.Disconnected) {
			ChallengeManager cm = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
			if (cm != null) {
				cm.ShowNoRobotCPopup();
			}
		} else if(state!=TEmulatorState.Running) {
			Debug.Log("Starting program");
			BinderData.RequestEmulatorState(TEmulatorState.Running);
        }
    }

	void Update() {
        if (resetLevelOnProgramDownload && BinderData.CheckForSimulationReset()) {
            ChallengeManager cm = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
            if (cm != null) {
                cm.RestartChallenge();
            }
        }
        BinderData.SimulationState = TSimulationState.Running;
    }

	void OnApplicationQuit() {
        Debug.Log("Deinitializing RobotC");
        StopProgram();
        BinderData.SimulationState = TSimulationState.Stopped;
    }

	void OnDestroy() {
        StopProgram();
        BinderData.SimulationState = TSimulationState.Stopped;
    }
}
