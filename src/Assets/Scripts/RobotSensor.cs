/*
 * Forms the base for Binder-backed sensors. Awake resolves the sensor's name to its configuration,
 * then to the connection for the current platform, a sensor port and a Binder channel, and
 * disables the component with a warning if any step fails. On success, Init receives the channel
 * so the subclass can create its handler, and FixedUpdate calls RunSensor only once Handler
 * exists.
 */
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
    RobotInfo.Sensor sensor = RobotInfo.current.sensors.Lookup(this.name);
    if (sensor == null)
    {
      Debug.LogWarning("Could not find configuration for sensor " + this.name);
      this.enabled = false;
    }
    else
    {
      // Uses the first connection whose platform matches the current one.
      RobotInfo.Device.Connection connection = sensor.connections.Where(c => c.platform == PlatformInfo.current.id).FirstOrDefault();
      if (connection == null)
      {
        Debug.LogWarning("No active connection under current platform for sensor " + this.name);
        this.enabled = false;
      }
      else
      {
        PlatformInfo.Port port = PlatformInfo.current.ports.Where(p => p.type == RobotInfo.Device.Type.sensor).Lookup(connection.port);
        int channelIndex = port == null ? -1 : port.binderChannel;
        if (channelIndex < 0)
        {
          Debug.LogWarning("No associated Binder channel for sensor " + this.name);
          this.enabled = false;
        }
        else
          this.Init(channelIndex);
      }
    }
  }

  protected void FixedUpdate()
  {
    // Skips sensors whose Init never created a handler.
    if (this.Handler == null)
      return;
    this.RunSensor();
  }

  protected virtual void Init(int channelIndex)
  {
  }

  protected abstract void RunSensor();
}
