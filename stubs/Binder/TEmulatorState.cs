// Stands in for ROBOTC's binder: the state of the ROBOTC emulator that runs the robot's program.
public enum TEmulatorState
{
	Disconnected,
	Stopped,
	Paused,
	Running,
	StateRealRobot,
	StateVirtualRobot,
	PAUSED = Paused,
	RUNNING = Running,
	eRun = Running
}
