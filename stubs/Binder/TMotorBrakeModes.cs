// Stands in for ROBOTC's binder: what a motor does when nothing drives it.
public enum TMotorBrakeModes
{
	eCoast,
	eFloat,
	eHold
}
