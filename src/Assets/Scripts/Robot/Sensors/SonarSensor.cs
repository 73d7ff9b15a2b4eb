using System.Linq;
using UnityEngine;

// The ultrasonic distance sensor (RobotInfo.Sensor.Type.Sonar): the nearest echo of its beam, in millimetres
public class SonarSensor : ProximitySensor {
    private BinderData.AnalogSensor handler;

    protected override BinderData.Sensor Handler {
        get { return handler; }
    }

    protected override void Init(int channelIndex) {
        handler = new BinderData.AnalogSensor(channelIndex);
        base.Init(channelIndex);
    }

    protected override void RunSensor() {
        handler.Value = Mathf.RoundToInt(GetReading().Min(hit => hit.distance) * 1000);
    }
}
