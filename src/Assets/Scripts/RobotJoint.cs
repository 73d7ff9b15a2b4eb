/*
 * Forms the abstract base for simulated joints. Motors call DriveJoint any number of times per
 * physics step, and those requests pile up in torque, targetSpeed and speedDenom. FixedUpdate then
 * passes the combined request once to the subclass through RunJoint and clears the totals. As a
 * puppet component, a joint reports its position through GetData, and PutData switches it to
 * moving toward puppetCommand until the next DriveJoint call.
 */
using System;
using UnityEngine;

public abstract class RobotJoint : PositionedDevice, ComponentPuppet, ComponentSerializer
{
  private float torque;
  private float targetSpeed;
  private JointInspector inspector;
  public float puppetCommand;
  public bool enablePuppet;
  /// <summary>
  /// Starts at float.Epsilon so the division in FixedUpdate never divides by zero; with no drive
  /// requests, targetSpeed becomes 0/ε = 0.
  /// </summary>
  private float speedDenom = float.Epsilon;

  protected RobotJoint()
  {
  }

  protected abstract void RunJoint(float torque, float targetSpeed);

  public abstract float Velocity { get; }

  public abstract Vector3 Axis { get; }

  public abstract float MinPosition { get; }

  public abstract float MaxPosition { get; }

  public abstract bool IsMoving { get; }

  public abstract RobotJoint.Type JointType { get; }

  protected virtual void Init()
  {
  }

  protected void Awake()
  {
    if (Application.isEditor)
      this.inspector = this.gameObject.AddComponent<JointInspector>();
    this.Init();
  }

  protected abstract void MoveToward(float target);

  /// <summary>
  /// Builds a torque-weighted mean of the speeds. Calls (2, 100) and (-1, 40) give torque 1, a
  /// speed sum of 200 − 40 = 160 and a denominator of 3, so the target is about 53.3.
  /// </summary>
  public void DriveJoint(float torque, float targetSpeed)
  {
    this.enabled = true;
    this.enablePuppet = false;
    targetSpeed = Mathf.Abs(targetSpeed);
    this.torque += torque;
    this.targetSpeed += torque * targetSpeed;
    this.speedDenom += Mathf.Abs(torque);
  }

  protected void FixedUpdate()
  {
    if (this.enablePuppet)
      this.MoveToward(this.puppetCommand);
    // The absolute value is taken after dividing, because negative torques can make the weighted
    // sum negative.
    this.targetSpeed /= this.speedDenom;
    this.targetSpeed = Mathf.Abs(this.targetSpeed);
    if (this.inspector)
    {
      this.inspector.targetSpeed = this.targetSpeed;
      this.inspector.torque = this.torque;
      this.inspector.position = this.Position;
      this.inspector.velocity = this.Velocity;
      this.inspector.isMoving = this.IsMoving;
    }
    // The totals are cleared only after RunJoint, so the next step's DriveJoint calls start again
    // from zero.
    this.RunJoint(this.torque, this.targetSpeed);
    this.torque = 0.0f;
    this.targetSpeed = 0.0f;
    this.speedDenom = float.Epsilon;
  }

  public bool HasData()
  {
    // Reports a change when the joint is moving or has drifted more than about 0.01 from the last
    // value sent.
    return this.IsMoving || (double) Mathf.Abs(this.puppetCommand - this.Position) > 0.00999999977648258;
  }

  public object GetData()
  {
    // Saves the sent position so that HasData measures drift from it.
    this.puppetCommand = this.Position;
    return this.puppetCommand;
  }

  public string GetDataName()
  {
    return this.name + ":RobotJoint";
  }

  public void PutData(object data)
  {
    this.puppetCommand = (float) data;
    this.enablePuppet = true;
    this.enabled = true;
  }

  public enum Type
  {
    Prismatic,
    Rotational,
  }

  [Serializable]
  public class JointData : NamedEntity
  {
    public float position;

    public string name { get; set; }
  }
}
