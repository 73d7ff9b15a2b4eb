/*
 * Exposes the position of a measured joint as a Binder encoder channel. Init creates the encoder
 * handler before the base setup runs. When the measured device is a RobotMotor with a Binder
 * channel, Start records this encoder's channel index on that motor's channel, which links the
 * two.
 */
using UnityEngine;

public class RobotEncoder : DifferentialSensor
{
  public PositionedDevice measuredJoint;
  private BinderData.Encoder handler;

  public RobotEncoder() : base(true)
  {
  }

  protected override BinderData.Sensor Handler
  {
    get
    {
      return this.handler;
    }
  }

  protected override float hardwareScale
  {
    get
    {
      switch (PlatformInfo.current.id)
      {
        case TPlatformType.VEX2:
        case TPlatformType.VEXV5:
        case TPlatformType.NXT:
          return 1f;
        case TPlatformType.VIQ:
          return 2.6666667f;
        default:
          return 1f;
      }
    }
  }

  private void Reset()
  {
    this.measuredJoint = this.GetComponent<PositionedDevice>();
  }

  /// <summary>
  /// Creates the handler first so that Handler is already non-null when base.Init runs and when
  /// later FixedUpdate calls check it.
  /// </summary>
  protected override void Init(int channelIndex)
  {
    this.handler = new BinderData.Encoder(channelIndex);
    base.Init(channelIndex);
  }

  /// <summary>
  /// Runs after the Awake calls at scene start, so the motor has already built its binderChannel by
  /// this point.
  /// </summary>
  private void Start()
  {
    if (!(this.measuredJoint is RobotMotor))
      return;
    BinderData.Motor binderChannel = ((RobotMotor) this.measuredJoint).binderChannel;
    if (binderChannel == null)
      return;
    binderChannel.EncoderChannel = this.handler.ChannelIndex;
    Debug.Log("Associating motor " + this.measuredJoint.name + " on channel " + binderChannel.ChannelIndex + " with encoder on channel " + this.handler.ChannelIndex);
  }

  /// <summary>
  /// Returns the joint's raw position with no scaling applied here.
  /// </summary>
  protected override float GetAbsoluteMeasurement()
  {
    return this.measuredJoint.Position;
  }
}
