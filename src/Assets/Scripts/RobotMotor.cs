/*
 * Simulates a motor that drives one or more RobotJoints. Awake resolves the Binder channel from
 * the robot and platform configuration, and sets torque, speed and deadband from the motor type,
 * scaled by the gear train. Each FixedUpdate, while the emulator runs, turns the channel's command
 * into a normalized command under the current mode: power, run-to-position PID, run-at-speed, or
 * following another motor. RunMotor converts that command into torque and target speed shared
 * across the joints, and counts the call in numCommands. A step with no counted command applies
 * the channel's brake mode.
 */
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
  /// <summary>
  /// Caches the motor being followed in eFollow mode; it is searched again when its channel stops
  /// matching SetPoint.
  /// </summary>
  private RobotMotor master;
  private float prevError;
  private float prevCommand;
  public bool isBraking;
  private float brakeTime;
  /// <summary>
  /// Counts RunMotor calls in the current step; if it is zero at FixedUpdate time, the motor counts
  /// as braking.
  /// </summary>
  private int numCommands;
  private float holdPosition;

  protected void Reset()
  {
    // By default, drives the joints that sit on the same GameObject.
    this.drivenJoints = this.GetComponents<RobotJoint>();
  }

  protected void Awake()
  {
    RobotInfo.Motor motor = RobotInfo.current.motors.Lookup(this.name);
    if (motor == null)
    {
      Debug.LogWarning("Could not find configuration for motor " + this.name);
      this.binderChannel = null;
      this.enabled = false;
    }
    else
    {
      RobotInfo.Device.Connection connection = motor.connections.Where(c => c.platform == PlatformInfo.current.id).FirstOrDefault();
      if (connection == null)
      {
        Debug.LogWarning("No active connection under current platform for motor " + this.name);
        this.binderChannel = null;
        this.enabled = false;
      }
      else
      {
        // Looks up the connection's port among motor ports only; a missing port or a negative
        // binderChannel both disable the motor below.
        PlatformInfo.Port port = PlatformInfo.current.ports.Where(p => p.type == RobotInfo.Device.Type.motor).Lookup(connection.port);
        int channelIndex = port == null ? -1 : port.binderChannel;
        if (channelIndex < 0)
        {
          Debug.LogWarning("No associated Binder channel for motor " + this.name);
          this.binderChannel = null;
          this.enabled = false;
        }
        else
        {
          this.binderChannel = new BinderData.Motor(channelIndex);
          // Uses -1 for "no encoder" until a RobotEncoder's Start writes its own channel here.
          this.binderChannel.EncoderChannel = -1;
        }
      }
    }
    // Runs even when the channel lookup failed, so the limits are set for a disabled motor as
    // well.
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
    // Scales by the gear train; see calculateWithGears. Braking torque uses the same factor as
    // maxTorque.
    this.maxTorque *= this.calculateWithGears(this.gears, false);
    this.maxSpeed *= this.calculateWithGears(this.gears, true);
    this.brakingTorque *= this.calculateWithGears(this.gears, false);
  }

  protected void Start()
  {
    this.accumError = 0.0f;
    this.numCommands = 0;
    // Start runs only while the component is enabled, and Awake disables it whenever binderChannel
    // stays null, so binderChannel is set here.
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
    // With no joints, there is nothing to drive or brake.
    if (this.drivenJoints.Length == 0)
      return;
    if (RobotCControl.state == TEmulatorState.eRun)
      this.ApplyBinderCommand();
    BinderData.Encoder encoder = null;
    TMotorBrakeModes brakeMode = TMotorBrakeModes.eCoast;
    if (this.binderChannel != null)
    {
      brakeMode = this.binderChannel.Brake;
      encoder = this.binderChannel.Encoder;
    }
    // Hold mode needs encoder feedback, so without an encoder it falls back to coast.
    if (brakeMode == TMotorBrakeModes.eHold && encoder == null)
      brakeMode = TMotorBrakeModes.eCoast;
    bool wasBraking = this.isBraking;
    // Reads the count from this step: the ApplyBinderCommand call above, or any outside RunMotor
    // call, marks the motor as driven.
    this.isBraking = this.numCommands == 0;
    if (this.isBraking)
    {
      switch (brakeMode)
      {
        case TMotorBrakeModes.eFloat:
        default:
          this.accumError = 0.0f;
          this.prevCommand = 0.0f;
          break;
        case TMotorBrakeModes.eCoast:
          // Coast asks for zero speed with braking torque in proportion to speed; for example,
          // joints averaging 300 with a maxSpeed of 600 get half the braking torque.
          this.RunMotor(0.0f, this.brakingTorque * Mathf.Clamp01(Mathf.Abs(this.drivenJoints.Average(j => j.Velocity)) / this.maxSpeed));
          this.accumError = 0.0f;
          this.prevCommand = 0.0f;
          break;
        case TMotorBrakeModes.eHold:
          if (!wasBraking)
            this.brakeTime = Time.fixedTime;
          // For the first 0.2 s of hold, full braking torque is applied and holdPosition keeps
          // following the encoder, so the motor holds wherever it has settled.
          if ((double) Time.fixedTime < (double) this.brakeTime + 0.200000002980232)
          {
            this.RunMotor(0.0f, this.brakingTorque);
            this.holdPosition = (float) encoder.Position.Value;
            this.accumError = 0.0f;
            this.prevCommand = 0.0f;
            break;
          }
          float error = this.holdPosition - (float) encoder.Position.Value;
          this.accumError += error * Time.fixedDeltaTime;
          float derivative = (error - this.prevError) / Time.fixedDeltaTime;
          this.prevError = error;
          // Anti-windup: the integral is kept within ±accumBound.
          if (Mathf.Abs(this.accumError) > this.accumBound)
            this.accumError = Mathf.Sign(this.accumError) * this.accumBound;
          this.P = this.kP * error;
          this.I = this.kI * this.accumError;
          this.D = this.kD * derivative;
          // Drives only once the integral term passes 0.01; with kI = 0.03, that means
          // |accumError| > 0.33, which keeps a motor at rest from buzzing on small errors.
          if ((double) Mathf.Abs(this.I) > 0.00999999977648258)
          {
            this.command = this.P + this.I + this.D;
            this.command = Mathf.Clamp(this.command, -1f, 1f);
            // Slew limit: the command changes by at most slewRateLimit × fixedDeltaTime per step,
            // for example 2 × 0.02 = 0.04.
            this.command = Mathf.MoveTowards(this.prevCommand, this.command, this.slewRateLimit * Time.fixedDeltaTime);
          }
          else
            this.command = 0.0f;
          this.prevCommand = this.command;
          this.RunMotor(this.command);
          break;
      }
      // Set to NaN after braking so that a follower reads the braking motor's command as 0.
      this.command = float.NaN;
    }
    this.numCommands = 0;
  }

  /// <summary>
  /// Converts the channel's command, in sbyte units, to −1…1; for example, 64 becomes 64/127 ≈
  /// 0.50. In the position and speed modes, the absolute value of Command then sets the output
  /// limit.
  /// </summary>
  protected void ApplyBinderCommand()
  {
    if (this.binderChannel == null)
      return;
    this.command = this.binderChannel.Command;
    this.command = Mathf.Clamp(this.command / sbyte.MaxValue, -1f, 1f);
    BinderData.Encoder encoder = this.binderChannel.Encoder;
    this.P = float.NaN;
    this.I = float.NaN;
    this.D = float.NaN;
    switch (this.binderChannel.Mode)
    {
      case TBinderMotorMode.eMotorPower:
      default:
        // Commands inside the deadband return without calling RunMotor, so the step counts as
        // braking; for example, 15/127 ≈ 0.12 is below 0.15.
        if (Mathf.Abs(this.command) < this.deadband)
        {
          this.command = 0.0f;
          return;
        }
        // Clears the integral so that a later switch to a PID mode starts from zero.
        this.accumError = 0.0f;
        break;
      case TBinderMotorMode.eRunToPosition:
        float targetPosition = (float) this.binderChannel.SetPoint;
        // Without an encoder, uses the motor's own gear-scaled Position.
        float position = encoder != null ? (float) encoder.Position.Value : this.Position;
        float positionError = targetPosition - position;
        this.accumError += positionError * Time.fixedDeltaTime;
        float derivative = (positionError - this.prevError) / Time.fixedDeltaTime;
        this.prevError = positionError;
        if (Mathf.Abs(this.accumError) > this.accumBound)
          this.accumError = Mathf.Sign(this.accumError) * this.accumBound;
        this.P = this.kP * positionError;
        this.I = this.kI * this.accumError;
        this.D = this.kD * derivative;
        this.command = this.P + this.I + this.D;
        this.command = Mathf.Clamp(this.command, (float) -Mathf.Abs(this.binderChannel.Command) / (float) sbyte.MaxValue, (float) Mathf.Abs(this.binderChannel.Command) / (float) sbyte.MaxValue);
        // On a sign reversal, prevCommand is mirrored so the slew starts at the same magnitude on
        // the new side instead of ramping through zero; for example, a previous 0.5 and a new −0.3
        // start from −0.5.
        if ((double) this.command * (double) this.prevCommand < 0.0)
          this.prevCommand = Mathf.Sign(this.command) * Mathf.Abs(this.prevCommand);
        this.command = Mathf.MoveTowards(this.prevCommand, this.command, this.slewRateLimit * Time.fixedDeltaTime);
        // Within 5 units of the target, the channel returns to power mode with a zero command, but
        // this step's computed command is still applied below.
        if (Mathf.Abs(positionError) < 5f)
        {
          this.prevCommand = 0.0f;
          this.binderChannel.Command = 0;
          this.binderChannel.Mode = TBinderMotorMode.eMotorPower;
          break;
        }
        break;
      case TBinderMotorMode.eRunAtSpeed:
        float targetSpeed = (float) this.binderChannel.SetPoint;
        float speed = encoder != null ? (float) encoder.Velocity.Value : this.Velocity;
        float speedError = targetSpeed - speed;
        this.accumError += speedError * Time.fixedDeltaTime;
        // Limits the integral so that kP × accumError stays within ±1.
        if (Mathf.Abs(this.kP * this.accumError) > 1f)
          this.accumError = Mathf.Sign(this.accumError) / this.kP;
        // Here kD weights the speed error and kP weights the accumulated error.
        this.P = this.kD * speedError;
        this.I = this.kP * this.accumError;
        this.command = this.P + this.I;
        this.command = Mathf.Clamp(this.command, (float) -Mathf.Abs(this.binderChannel.Command) / (float) sbyte.MaxValue, (float) Mathf.Abs(this.binderChannel.Command) / (float) sbyte.MaxValue);
        if ((double) this.command * (double) this.prevCommand < 0.0)
          this.prevCommand = Mathf.Sign(this.command) * Mathf.Abs(this.prevCommand);
        this.command = Mathf.MoveTowards(this.prevCommand, this.command, this.slewRateLimit * Time.fixedDeltaTime);
        // A zero set point returns the channel to power mode and leaves Command unchanged, so from
        // the next step Command is read as plain power.
        if (this.binderChannel.SetPoint == 0)
        {
          this.prevCommand = 0.0f;
          this.binderChannel.Mode = TBinderMotorMode.eMotorPower;
          break;
        }
        break;
      // SetPoint holds the master's channel index, and Command is a percentage of the master. For
      // example, Command 50 with a master command of 0.8 gives a base of 0.4, and RunMotor clamps
      // the sum to ±1. This mode applies no slew.
      case TBinderMotorMode.eFollow:
        if (this.master == null || this.master.binderChannel.ChannelIndex != this.binderChannel.SetPoint)
        {
          // Searches the whole robot hierarchy from the root transform for the motor on that
          // channel.
          this.master = this.transform.root.FindComponentsInDescendents<RobotMotor>(m => m.binderChannel != null && m.binderChannel.ChannelIndex == this.binderChannel.SetPoint).FirstOrDefault();
          if (this.master == null)
          {
            Debug.LogWarning("Could not find master motor on channel " + this.binderChannel.SetPoint);
            this.binderChannel.Command = 0;
            this.binderChannel.Mode = TBinderMotorMode.eMotorPower;
            this.command = 0.0f;
            break;
          }
        }
        BinderData.Encoder masterEncoder = this.master.binderChannel.Encoder;
        if (encoder != null && masterEncoder != null)
        {
          // With both encoders present, the master's velocity is scaled by the same percentage,
          // and the velocity error adds correction terms on top of the master's command.
          float targetVelocity = (float) masterEncoder.Velocity.Value * (float) this.binderChannel.Command / 100f;
          float velocity = (float) encoder.Velocity.Value;
          float velocityError = targetVelocity - velocity;
          this.accumError += velocityError * Time.fixedDeltaTime;
          this.P = this.kD * velocityError;
          this.I = this.kP * this.accumError;
        }
        else
        {
          this.P = 0.0f;
          this.I = 0.0f;
          this.accumError = 0.0f;
        }
        float masterCommand = float.IsNaN(this.master.command) ? 0.0f : this.master.command * (float) this.binderChannel.Command / 100f;
        this.command = masterCommand + this.P + this.I;
        break;
    }
    this.RunMotor(this.command);
    // RunMotor has already clamped this.command, so the next step's slew starts from the value
    // that was actually applied.
    this.prevCommand = this.command;
  }

  /// <summary>
  /// Models a linear torque–speed curve: torque = command × maxTorque × clamp(|1 − speed/maxSpeed|,
  /// 0.01, 1). For example, full command with joints at 300 of 600 gives half of maxTorque. The
  /// target speed is maxSpeed × |command|.
  /// </summary>
  public void RunMotor(float command)
  {
    if (!this.enabled || !this.gameObject.activeInHierarchy)
      return;
    command = Mathf.Clamp(command, -1f, 1f);
    this.command = command;
    // Takes the average joint velocity signed by the command direction, so driving against the
    // current motion gives a factor above 1, which is clamped to 1.
    float speed = Mathf.Sign(command) * this.drivenJoints.Average(j => j.Velocity);
    float torque = command * this.maxTorque * Mathf.Clamp(Mathf.Abs((float) (1.0 - (double) speed / (double) this.maxSpeed)), 0.01f, 1f);
    float targetSpeed = this.maxSpeed * Mathf.Abs(command);
    this.RunMotor(targetSpeed, torque);
  }

  protected void RunMotor(float speed, float torque)
  {
    if (this.drivenJoints.Length == 0)
      return;
    ++this.numCommands;
    // Splits the torque evenly between joints, while each joint receives the full target speed.
    torque /= this.drivenJoints.Length;
    foreach (RobotJoint drivenJoint in this.drivenJoints)
      drivenJoint.DriveJoint(torque, speed);
  }

  public override float Position
  {
    get
    {
      // Converts the first joint's position back to the motor side by dividing by the gear speed
      // factor; with no joints it is 0.
      return this.drivenJoints.Any() ? this.drivenJoints.First().Position / this.calculateWithGears(this.gears, true) : 0.0f;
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
      return this.drivenJoints.Average(j => j.Velocity) / this.calculateWithGears(this.gears, true);
    }
    set
    {
      throw new NotSupportedException();
    }
  }

  /// <summary>
  /// Alternately multiplies and divides by each gear's numeric value: [Small, Large] gives 36/84 ≈
  /// 0.43, so maxSpeed 600 becomes about 257 and torque is multiplied by about 2.33. An odd count
  /// also multiplies by 0.00052916666, and by Deg2Rad for speed. An empty list gives 1. The torque
  /// factor is the reciprocal of the result.
  /// </summary>
  private float calculateWithGears(List<RobotMotor.Gear> gears, bool needSpeed)
  {
    float ratio = 1f;
    bool multiply = true;
    foreach (RobotMotor.Gear gear in gears)
    {
      if (multiply)
      {
        ratio *= (float) gear;
        multiply = false;
      }
      else
      {
        ratio /= (float) gear;
        multiply = true;
      }
    }
    if (gears.Count % 2 == 1)
    {
      ratio *= 0.00052916666f;
      if (needSpeed)
        ratio *= Mathf.Deg2Rad;
    }
    if (!needSpeed)
      ratio = 1f / ratio;
    return ratio;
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

  /// <summary>
  /// These numeric values are used directly as factors by calculateWithGears.
  /// </summary>
  public enum Gear
  {
    Tiny = 12,
    Small = 36,
    Medium = 60,
    Large = 84,
  }
}
