/*
 * A gyro sensor whose absolute reading is the object's world yaw. Init creates a Gyro data handler
 * for the given channel, and the scale factor applied to the reading depends on the current
 * platform.
 */
using UnityEngine;


public class GyroSensor : DifferentialSensor {
	BinderData.Gyro handler;

    public GyroSensor() : base(true) { }

	protected override BinderData.Sensor Handler { get { return handler; } }
	
	/// <summary>
	/// The handler is created before base.Init runs, so Handler does not return null if that call
	/// reads it.
	/// </summary>
	protected override void Init(int channelIndex) { handler = new BinderData.Gyro(channelIndex); base.Init(channelIndex); }
	
	protected override float GetAbsoluteMeasurement() { return transform.eulerAngles.y; }

    protected override float hardwareScale
    {
        get
        {
            // The SPHEROV1 case returns -1, which flips the sign of the reading; every other
            // platform, including the default, gets 10.
            switch (PlatformInfo.current.id)
            {
                case TPlatformType.EV3:
                case TPlatformType.SIM_EDR:
                case TPlatformType.SIM_EV3:
                    return 10;
                case TPlatformType.SIM_VEX_IQ:
                    return 10;
                case TPlatformType.SPHEROV1:
                    return -1;
            }
            return 10;
        }
    }
}
