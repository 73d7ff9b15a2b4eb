// Stands in for ROBOTC's binder: how a motor channel's Command and SetPoint are meant.
public enum TBinderMotorMode
{
	eMotorPower,
	eRunToPosition,
	eRunAtSpeed,
	eFollow
}
