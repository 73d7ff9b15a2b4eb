/*
 * Exposes joint torque, target speed, position, velocity and motion state as public fields,
 * flagged NotEditable so the Unity Inspector shows them read-only.
 */
using UnityEngine;

public class JointInspector : MonoBehaviour
{
  public float torque;
  public float targetSpeed;
  public float position;
  public float velocity;
  public bool isMoving;

  public JointInspector()
  {
    this.hideFlags = HideFlags.NotEditable;
  }
}
