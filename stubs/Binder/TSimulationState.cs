// Stands in for ROBOTC's binder: whether the simulation (the game) is running.
public enum TSimulationState
{
	Stopped,
	Running
}
