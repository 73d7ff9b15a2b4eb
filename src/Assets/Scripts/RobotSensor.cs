using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class RobotSensor : RobotDevice
{
  protected abstract BinderData.Sensor Handler { get; }

  protected RobotSensor()
  {
  }

  protected void Awake()
  {
    RobotInfo.Sensor sensor = ExtensionsForNamedEntity.Lookup<RobotInfo.Sensor>(RobotInfo.current.sensors, this.name);
    if (sensor == null)
    {
      Debug.LogWarning((object) ("Could not find configuration for sensor " + this.name));
      this.enabled = false;
    }
    else
    {
      RobotInfo.Device.Connection connection = Enumerable.FirstOrDefault<RobotInfo.Device.Connection>(Enumerable.Where<RobotInfo.Device.Connection>((IEnumerable<RobotInfo.Device.Connection>) sensor.connections, (Func<RobotInfo.Device.Connection, bool>) (c => c.platform == PlatformInfo.current.id)));
      if (connection == null)
      {
        Debug.LogWarning((object) ("No active connection under current platform for sensor " + this.name));
        this.enabled = false;
      }
      else
      {
        PlatformInfo.Port port = ExtensionsForNamedEntity.Lookup<PlatformInfo.Port>(Enumerable.Where<PlatformInfo.Port>((IEnumerable<PlatformInfo.Port>) PlatformInfo.current.ports, (Func<PlatformInfo.Port, bool>) (p => p.type == RobotInfo.Device.Type.sensor)), connection.port);
        int index = port == null ? -1 : port.binderChannel;
        if (index < 0)
        {
          Debug.LogWarning((object) ("No associated Binder channel for sensor " + this.name));
          this.enabled = false;
        }
        else
          this.Init(index);
      }
    }
  }

  protected void FixedUpdate()
  {
    if (this.Handler == null)
      return;
    this.RunSensor();
  }

  protected virtual void Init(int channelIndex)
  {
  }

  protected abstract void RunSensor();
}
