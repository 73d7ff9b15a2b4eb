/*
 * Maps driver-control axes to robot motors and drives those motors from player input on each
 * physics step. Awake subscribes to ChallengeManager.RobotLoaded and, if a robot is already
 * loaded, builds the mapping at once. OnRobotLoaded rebuilds the list from the current level
 * settings by finding motor objects by name under the robot. FixedUpdate acts only while the
 * emulator is not running, or when allowInputControllerAlways is set. It takes the strongest axis
 * of each mapping and runs every motor in that mapping, and InUse reports whether any mapping got
 * past the deadzone.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InputController : MonoBehaviour {
	public float powerScale = 1;

    private class Mapping {
		public Axis[] axes;
		public RobotMotor[] motors;
    }
    
	public bool allowInputControllerAlways;
	
    private List<Mapping> mapping = new List<Mapping>();

    private void Awake() {
        var cm = (ChallengeManager) FindObjectOfType(typeof(ChallengeManager));
        if (cm != null) {
            // register with ChallengeManager
            cm.RobotLoaded += OnRobotLoaded;
            if (cm.currentRobot) {
                // ChallengeManager has already loaded a robot
                OnRobotLoaded(cm.currentRobot.transform);
            }
        }
    }

    private void OnRobotLoaded(Transform robot) {
        // Clearing first means a newly loaded robot never keeps motors found on a previous one.
        mapping.Clear();

        if (RobotInfo.current.levelsettings.driverControls == null) {
			return;
		}

        foreach (var entry in RobotInfo.current.levelsettings.driverControls) {
            if (entry.motors == null || entry.axes == null)
                continue;
            var m = new Mapping();
            m.axes = entry.axes;
            // A name can match several objects, and all are kept. Names with no object, and
            // objects with no RobotMotor, are logged and then dropped by the Where filter.
            m.motors = entry.motors
                .SelectMany(mr => {
                                var objs = robot.FindAllInChildren(mr.name);
                                if (!objs.Any()) {
                                    Debug.LogWarning("Input Controller could not find motor object for " + mr.name);
                                }
                                return objs;
                            })
                .Select(mo => {
                            if (!mo) {
                                return null;
                            }
                            var mr = mo.GetComponent<RobotMotor>();
                            if (!mr) {
                                Debug.LogWarning("Input Controller could not find motor component for " + mo.name);
                            }
                            return mr;
                        })
                .Where(mi => mi)
                .ToArray();
            mapping.Add(m);
        }
    }

	public bool InUse {
		get;
		private set;
	}

	private void OnDisable() {
		InUse = false;
	}

    private void FixedUpdate() {
        if (RobotCControl.state != TEmulatorState.Running || allowInputControllerAlways) {
            InUse = false;
            foreach (var m in mapping) {
                // select axis with highest magnitude
                var s = m.axes.Select(a => a.Get()).MaxBy(Mathf.Abs);
                s *= powerScale;
                // allow some deadzone
                if (Mathf.Abs(s) > 0.01f) {
	                InUse = true;
                    foreach (var robotMotor in m.motors) {
	                    // The scaled value is rounded to a whole number and divided by 127: s =
	                    // 63.6 rounds to 64, giving about 0.504.
	                    robotMotor.RunMotor(Mathf.RoundToInt(s) / 127.0f);
                    }
                }
            }
        } else {
            // While the emulator runs, InUse is cleared once through OnDisable.
            if (InUse)
	            OnDisable();
        }
    }
}
