// Stands in for ROBOTC's binder: the platform ROBOTC compiles for.
public enum TPlatformType
{
	URAI_UNKNOWN,
	unknown = URAI_UNKNOWN,
	desktop,
	PC,
	Windows,
	VEX2,
	VEXV5,
	VIQ,
	NXT,
	EV3,
	SIM_EDR,
	SIM_EV3,
	SIM_VEX_IQ,
	SPHEROV1
}
