/*
 * Turns the mean light and color values that RobotLightSensor stores in this element into integer
 * readings on a Binder color-sensor channel. Init chooses a platform-specific scale, a separate
 * color scale and whether readings are inverted, and RunSensor applies them each physics step.
 */
using UnityEngine;

public class RobotLightSensorElement : RobotSensor
{
  private float scale;
  private float colorScale;
  private bool invertResponse;
  internal float activeLightValue;
  internal float ambientLightValue;
  internal float redValue;
  internal float greenValue;
  internal float blueValue;
  private BinderData.ColorSensor handler;

  public RobotLightSensorElement()
  {
  }

  protected override BinderData.Sensor Handler
  {
    get
    {
      return this.handler;
    }
  }

  protected override void Init(int channelIndex)
  {
    this.handler = new BinderData.ColorSensor(channelIndex);
    base.Init(channelIndex);
    switch (PlatformInfo.current.id)
    {
      case TPlatformType.VEX2:
      case TPlatformType.VEXV5:
        this.scale = 4096f;
        this.colorScale = 4096f;
        this.invertResponse = true;
        break;
      case TPlatformType.VIQ:
        this.scale = 400f;
        this.colorScale = 150f;
        this.invertResponse = false;
        break;
      default:
        this.scale = 100f;
        this.colorScale = 100f;
        this.invertResponse = false;
        break;
    }
  }

  /// <summary>
  /// Inverts first and then scales and rounds. On VEX2, a value of 0.25 becomes 0.75 and then 3072;
  /// on VIQ, a color value of 0.5 becomes 75.
  /// </summary>
  private int calculateValue(float value, bool color)
  {
    if (this.invertResponse)
      value = 1f - value;
    return Mathf.RoundToInt(value * (color ? this.colorScale : this.scale));
  }

  protected override void RunSensor()
  {
    this.handler.ActiveValue.Value = this.calculateValue(this.activeLightValue, false);
    this.handler.AmbientValue.Value = this.calculateValue(this.ambientLightValue, false);
    this.handler.RedValue.Value = this.calculateValue(this.redValue, true);
    this.handler.GreenValue.Value = this.calculateValue(this.greenValue, true);
    this.handler.BlueValue.Value = this.calculateValue(this.blueValue, true);
  }
}
