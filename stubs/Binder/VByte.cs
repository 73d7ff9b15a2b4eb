// Stands in for ROBOTC's binder: the variable bytes a program shares with the simulation.
public static class VByte
{
	public enum LED
	{
		SYNCH
	}
}
