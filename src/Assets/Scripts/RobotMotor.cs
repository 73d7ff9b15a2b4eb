using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RobotMotor : PositionedDevice
{
  private const float DIAMETRAL_PITCH = 24f;
  public List<RobotMotor.Gear> gears = new List<RobotMotor.Gear>();
  public float kP = 0.01f;
  public float kI = 0.03f;
  public float kD = 0.002f;
  public float accumBound = 30f;
  public float slewRateLimit = 2f;
  public float accumError = float.NaN;
  public float command = float.NaN;
  public float P = float.NaN;
  public float I = float.NaN;
  public float D = float.NaN;
  public RobotMotor.MotorType motor;
  public RobotJoint[] drivenJoints;
  private float maxTorque;
  private float maxSpeed;
  private float brakingTorque;
  private float deadband;
  internal BinderData.Motor binderChannel;
  private RobotMotor master;
  private float prevError;
  private float prevCommand;
  public bool isBraking;
  private float brakeTime;
  private int numCommands;
  private float holdPosition;

  protected void Reset()
  {
    this.drivenJoints = this.GetComponents<RobotJoint>();
  }

  protected void Awake()
  {
    RobotInfo.Motor motor = ExtensionsForNamedEntity.Lookup<RobotInfo.Motor>(RobotInfo.current.motors, this.name);
    if (motor == null)
    {
      Debug.LogWarning((object) ("Could not find configuration for motor " + this.name));
      this.binderChannel = (BinderData.Motor) null;
      this.enabled = false;
    }
    else
    {
      RobotInfo.Device.Connection connection = Enumerable.FirstOrDefault<RobotInfo.Device.Connection>(Enumerable.Where<RobotInfo.Device.Connection>((IEnumerable<RobotInfo.Device.Connection>) motor.connections, (Func<RobotInfo.Device.Connection, bool>) (c => c.platform == PlatformInfo.current.id)));
      if (connection == null)
      {
        Debug.LogWarning((object) ("No active connection under current platform for motor " + this.name));
        this.binderChannel = (BinderData.Motor) null;
        this.enabled = false;
      }
      else
      {
        PlatformInfo.Port port = ExtensionsForNamedEntity.Lookup<PlatformInfo.Port>(Enumerable.Where<PlatformInfo.Port>((IEnumerable<PlatformInfo.Port>) PlatformInfo.current.ports, (Func<PlatformInfo.Port, bool>) (p => p.type == RobotInfo.Device.Type.motor)), connection.port);
        int binderChannel = port == null ? -1 : port.binderChannel;
        if (binderChannel < 0)
        {
          Debug.LogWarning((object) ("No associated Binder channel for motor " + this.name));
          this.binderChannel = (BinderData.Motor) null;
          this.enabled = false;
        }
        else
        {
          this.binderChannel = new BinderData.Motor(binderChannel);
          this.binderChannel.EncoderChannel = -1;
        }
      }
    }
    switch (this.motor)
    {
      case RobotMotor.MotorType.VexTwoWireMotor269:
        this.maxTorque = 0.9717f;
        this.maxSpeed = 600f;
        this.brakingTorque = this.maxTorque;
        this.deadband = 0.15f;
        break;
      case RobotMotor.MotorType.VexTwoWireMotor393:
        this.maxTorque = 1.668f;
        this.maxSpeed = 600f;
        this.brakingTorque = this.maxTorque;
        this.deadband = 0.15f;
        break;
      case RobotMotor.MotorType.VexTwoWireMotor393HighSpeed:
        this.maxTorque = 1.039f;
        this.maxSpeed = 960f;
        this.brakingTorque = this.maxTorque;
        this.deadband = 0.15f;
        break;
      case RobotMotor.MotorType.VexTwoWireMotor393TurboSpeed:
        this.maxTorque = 0.7f;
        this.maxSpeed = 1440f;
        this.brakingTorque = this.maxTorque;
        this.deadband = 0.15f;
        break;
      case RobotMotor.MotorType.HitecServo475HB:
        this.maxTorque = 0.4802f;
        this.maxSpeed = 300f;
        this.brakingTorque = this.maxTorque;
        this.deadband = 0.15f;
        break;
      case RobotMotor.MotorType.TetrixMotor:
        this.maxTorque = 2.118f;
        this.maxSpeed = 912f;
        this.brakingTorque = this.maxTorque;
        this.deadband = 0.05f;
        break;
      case RobotMotor.MotorType.NXTMotor:
        this.maxTorque = 0.5028f;
        this.maxSpeed = 960f;
        this.brakingTorque = this.maxTorque;
        this.deadband = 0.15f;
        break;
      case RobotMotor.MotorType.MatrixMotor:
        this.maxTorque = 0.5639f;
        this.maxSpeed = 696f;
        this.brakingTorque = this.maxTorque;
        this.deadband = 0.05f;
        break;
      case RobotMotor.MotorType.MatrixServo:
        this.maxTorque = 0.6374f;
        this.maxSpeed = 428f;
        this.brakingTorque = this.maxTorque;
        this.deadband = 0.05f;
        break;
      case RobotMotor.MotorType.VexIQMotor:
        this.maxTorque = 0.414f;
        this.maxSpeed = 720f;
        this.brakingTorque = this.maxTorque;
        this.deadband = 0.1f;
        break;
    }
    this.maxTorque *= this.calculateWithGears(this.gears, false);
    this.maxSpeed *= this.calculateWithGears(this.gears, true);
    this.brakingTorque *= this.calculateWithGears(this.gears, false);
  }

  protected void Start()
  {
    this.accumError = 0.0f;
    this.numCommands = 0;
    this.holdPosition = this.binderChannel.Encoder == null ? 0.0f : (float) this.binderChannel.Encoder.Position.Value;
    this.binderChannel.Command = 0;
    this.binderChannel.Mode = TBinderMotorMode.eMotorPower;
    this.Init();
  }

  protected void OnDisable()
  {
    this.command = float.NaN;
  }

  protected virtual void Init()
  {
  }

  protected void FixedUpdate()
  {
    if (this.drivenJoints.Length == 0)
      return;
    if (RobotCControl.state == TEmulatorState.eRun)
      this.ApplyBinderCommand();
    BinderData.Encoder encoder = (BinderData.Encoder) null;
    TMotorBrakeModes tmotorBrakeModes = TMotorBrakeModes.eCoast;
    if (this.binderChannel != null)
    {
      tmotorBrakeModes = this.binderChannel.Brake;
      encoder = this.binderChannel.Encoder;
    }
    if (tmotorBrakeModes == TMotorBrakeModes.eHold && encoder == null)
      tmotorBrakeModes = TMotorBrakeModes.eCoast;
    bool isBraking = this.isBraking;
    this.isBraking = this.numCommands == 0;
    if (this.isBraking)
    {
      switch (tmotorBrakeModes)
      {
        case TMotorBrakeModes.eFloat:
        default:
          this.accumError = 0.0f;
          this.prevCommand = 0.0f;
          break;
        case TMotorBrakeModes.eCoast:
          this.RunMotor(0.0f, this.brakingTorque * Mathf.Clamp01(Mathf.Abs(((IEnumerable<RobotJoint>) this.drivenJoints).Average<RobotJoint>((Func<RobotJoint, float>) (j => j.Velocity))) / this.maxSpeed));
          this.accumError = 0.0f;
          this.prevCommand = 0.0f;
          break;
        case TMotorBrakeModes.eHold:
          if (!isBraking)
            this.brakeTime = Time.fixedTime;
          if ((double) Time.fixedTime < (double) this.brakeTime + 0.200000002980232)
          {
            this.RunMotor(0.0f, this.brakingTorque);
            this.holdPosition = (float) encoder.Position.Value;
            this.accumError = 0.0f;
            this.prevCommand = 0.0f;
            break;
          }
          float num1 = this.holdPosition - (float) encoder.Position.Value;
          this.accumError += num1 * Time.fixedDeltaTime;
          float num2 = (num1 - this.prevError) / Time.fixedDeltaTime;
          this.prevError = num1;
          if ((double) Mathf.Abs(this.accumError) > (double) this.accumBound)
            this.accumError = Mathf.Sign(this.accumError) * this.accumBound;
          this.P = this.kP * num1;
          this.I = this.kI * this.accumError;
          this.D = this.kD * num2;
          if ((double) Mathf.Abs(this.I) > 0.00999999977648258)
          {
            this.command = this.P + this.I + this.D;
            this.command = Mathf.Clamp(this.command, -1f, 1f);
            this.command = Mathf.MoveTowards(this.prevCommand, this.command, this.slewRateLimit * Time.fixedDeltaTime);
          }
          else
            this.command = 0.0f;
          this.prevCommand = this.command;
          this.RunMotor(this.command);
          break;
      }
      this.command = float.NaN;
    }
    this.numCommands = 0;
  }

  protected void ApplyBinderCommand()
  {
    if (this.binderChannel == null)
      return;
    this.command = (float) this.binderChannel.Command;
    this.command = Mathf.Clamp(this.command / (float) sbyte.MaxValue, -1f, 1f);
    BinderData.Encoder encoder = this.binderChannel.Encoder;
    this.P = float.NaN;
    this.I = float.NaN;
    this.D = float.NaN;
    switch (this.binderChannel.Mode)
    {
      case TBinderMotorMode.eMotorPower:
      default:
        if ((double) Mathf.Abs(this.command) < (double) this.deadband)
        {
          this.command = 0.0f;
          return;
        }
        this.accumError = 0.0f;
        break;
      case TBinderMotorMode.eRunToPosition:
        float setPoint1 = (float) this.binderChannel.SetPoint;
        float num1 = encoder != null ? (float) encoder.Position.Value : this.Position;
        float num2 = setPoint1 - num1;
        this.accumError += num2 * Time.fixedDeltaTime;
        float num3 = (num2 - this.prevError) / Time.fixedDeltaTime;
        this.prevError = num2;
        if ((double) Mathf.Abs(this.accumError) > (double) this.accumBound)
          this.accumError = Mathf.Sign(this.accumError) * this.accumBound;
        this.P = this.kP * num2;
        this.I = this.kI * this.accumError;
        this.D = this.kD * num3;
        this.command = this.P + this.I + this.D;
        this.command = Mathf.Clamp(this.command, (float) -Mathf.Abs(this.binderChannel.Command) / (float) sbyte.MaxValue, (float) Mathf.Abs(this.binderChannel.Command) / (float) sbyte.MaxValue);
        if ((double) this.command * (double) this.prevCommand < 0.0)
          this.prevCommand = Mathf.Sign(this.command) * Mathf.Abs(this.prevCommand);
        this.command = Mathf.MoveTowards(this.prevCommand, this.command, this.slewRateLimit * Time.fixedDeltaTime);
        if ((double) Mathf.Abs(num2) < 5.0)
        {
          this.prevCommand = 0.0f;
          this.binderChannel.Command = 0;
          this.binderChannel.Mode = TBinderMotorMode.eMotorPower;
          break;
        }
        break;
      case TBinderMotorMode.eRunAtSpeed:
        float setPoint2 = (float) this.binderChannel.SetPoint;
        float num4 = encoder != null ? (float) encoder.Velocity.Value : this.Velocity;
        float num5 = setPoint2 - num4;
        this.accumError += num5 * Time.fixedDeltaTime;
        if ((double) Mathf.Abs(this.kP * this.accumError) > 1.0)
          this.accumError = Mathf.Sign(this.accumError) / this.kP;
        this.P = this.kD * num5;
        this.I = this.kP * this.accumError;
        this.command = this.P + this.I;
        this.command = Mathf.Clamp(this.command, (float) -Mathf.Abs(this.binderChannel.Command) / (float) sbyte.MaxValue, (float) Mathf.Abs(this.binderChannel.Command) / (float) sbyte.MaxValue);
        if ((double) this.command * (double) this.prevCommand < 0.0)
          this.prevCommand = Mathf.Sign(this.command) * Mathf.Abs(this.prevCommand);
        this.command = Mathf.MoveTowards(this.prevCommand, this.command, this.slewRateLimit * Time.fixedDeltaTime);
        if (this.binderChannel.SetPoint == 0)
        {
          this.prevCommand = 0.0f;
          this.binderChannel.Mode = TBinderMotorMode.eMotorPower;
          break;
        }
        break;
      case TBinderMotorMode.eFollow:
        if (!((UnityEngine.Object) this.master != (UnityEngine.Object) null) || this.master.binderChannel.ChannelIndex != this.binderChannel.SetPoint)
        {
          this.master = Enumerable.FirstOrDefault<RobotMotor>(((IEnumerable<RobotMotor>) this.transform.root.FindComponentsInDescendents<RobotMotor>((Func<RobotMotor, bool>) (m => m.binderChannel != null && m.binderChannel.ChannelIndex == this.binderChannel.SetPoint))));
          if ((UnityEngine.Object) this.master == (UnityEngine.Object) null)
          {
            Debug.LogWarning((object) ("Could not find master motor on channel " + (object) this.binderChannel.SetPoint));
            this.binderChannel.Command = 0;
            this.binderChannel.Mode = TBinderMotorMode.eMotorPower;
            this.command = 0.0f;
            break;
          }
        }
        BinderData.Encoder encoder1 = this.master.binderChannel.Encoder;
        if (encoder != null && encoder1 != null)
        {
          float num6 = (float) encoder1.Velocity.Value * (float) this.binderChannel.Command / 100f;
          float num7 = (float) encoder.Velocity.Value;
          float num8 = num6 - num7;
          this.accumError += num8 * Time.fixedDeltaTime;
          this.P = this.kD * num8;
          this.I = this.kP * this.accumError;
        }
        else
        {
          this.P = 0.0f;
          this.I = 0.0f;
          this.accumError = 0.0f;
        }
        float num9 = float.IsNaN(this.master.command) ? 0.0f : this.master.command * (float) this.binderChannel.Command / 100f;
        this.command = num9 + this.P + this.I;
        break;
    }
    this.RunMotor(this.command);
    this.prevCommand = this.command;
  }

  public void RunMotor(float command)
  {
    if (!this.enabled || !this.gameObject.activeInHierarchy)
      return;
    command = Mathf.Clamp(command, -1f, 1f);
    this.command = command;
    float speed = Mathf.Sign(command) * ((IEnumerable<RobotJoint>) this.drivenJoints).Average<RobotJoint>((Func<RobotJoint, float>) (j => j.Velocity));
    float torque = command * this.maxTorque * Mathf.Clamp(Mathf.Abs((float) (1.0 - (double) speed / (double) this.maxSpeed)), 0.01f, 1f);
    float speed1 = this.maxSpeed * Mathf.Abs(command);
    this.RunMotor(speed1, torque);
  }

  protected void RunMotor(float speed, float torque)
  {
    if (this.drivenJoints.Length == 0)
      return;
    ++this.numCommands;
    torque /= (float) this.drivenJoints.Length;
    foreach (RobotJoint drivenJoint in this.drivenJoints)
      drivenJoint.DriveJoint(torque, speed);
  }

  public override float Position
  {
    get
    {
      return ((IEnumerable<RobotJoint>) this.drivenJoints).Any<RobotJoint>() ? ((IEnumerable<RobotJoint>) this.drivenJoints).First<RobotJoint>().Position / this.calculateWithGears(this.gears, true) : 0.0f;
    }
    set
    {
      throw new NotSupportedException();
    }
  }

  public float Velocity
  {
    get
    {
      return ((IEnumerable<RobotJoint>) this.drivenJoints).Average<RobotJoint>((Func<RobotJoint, float>) (j => j.Velocity)) / this.calculateWithGears(this.gears, true);
    }
    set
    {
      throw new NotSupportedException();
    }
  }

  private float calculateWithGears(List<RobotMotor.Gear> gears, bool needSpeed)
  {
    float num = 1f;
    bool flag = true;
    foreach (RobotMotor.Gear gear in gears)
    {
      if (flag)
      {
        num *= (float) gear;
        flag = false;
      }
      else
      {
        num /= (float) gear;
        flag = true;
      }
    }
    if (gears.Count % 2 == 1)
    {
      num *= 0.00052916666f;
      if (needSpeed)
        num *= Mathf.Deg2Rad;
    }
    if (!needSpeed)
      num = 1f / num;
    return num;
  }

  public enum MotorType
  {
    VexTwoWireMotor269,
    VexTwoWireMotor393,
    VexTwoWireMotor393HighSpeed,
    HitecServo475HB,
    TetrixMotor,
    NXTMotor,
    MatrixMotor,
    MatrixServo,
    VexIQMotor,
    VexTwoWireMotor393TurboSpeed,
  }

  public enum Gear
  {
    Tiny = 12,
    Small = 36,
    Medium = 60,
    Large = 84,
  }
}
