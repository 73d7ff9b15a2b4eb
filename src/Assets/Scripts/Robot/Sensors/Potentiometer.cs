/*
 * Turns the measured joint's position into an integer reading: values below zeroPoint are wrapped
 * up by 360, then offset by zeroPoint and scaled.
 */
using BinderMessages;
using UnityEngine;

public class Potentiometer : RobotSensor {
    public PositionedDevice measuredJoint;
    public float zeroPoint;
	public float scale = 1;

    private BinderData.AnalogSensor handler;
    
    protected override BinderData.Sensor Handler {
        get { return handler; }
    }

    protected override void Init(int channelIndex) {
        handler = new BinderData.AnalogSensor(channelIndex);
        base.Init(channelIndex);
    }
  
    private void Reset() {
		scale = 15.394737f;
		zeroPoint = -133;  
    }

    protected override void RunSensor() {
        float angle;
        // With the Reset values, position 0 gives 133 times 15.394737, about 2047.5, which rounds
        // to 2048.
        if (measuredJoint.Position >= zeroPoint)
            angle = measuredJoint.Position;
        else
            angle = measuredJoint.Position + 360;
        angle -= zeroPoint;
        angle *= scale;
        handler.Value = Mathf.RoundToInt(angle);      
    }
}
