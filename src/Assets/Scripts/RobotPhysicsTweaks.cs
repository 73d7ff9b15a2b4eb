/*
 * Overrides the Rigidbody's center of mass with a stored local offset in Awake. Reset fills in
 * that offset from the center of RobotControl's bounds, and a small yellow cube draws it while the
 * object is selected.
 */
using UnityEngine;

[RequireComponent(typeof (Rigidbody))]
public class RobotPhysicsTweaks : MonoBehaviour
{
  public Vector3 centerOfMass;

  private void Reset()
  {
    this.centerOfMass = this.transform.InverseTransformPoint(this.GetComponent<RobotControl>().CalculateBounds().center);
  }

  private void Awake()
  {
    Debug.Log("RobotPhysicsTweaks active on " + this.gameObject.name);
    this.rigidbody.centerOfMass = this.centerOfMass;
  }

  private void OnDrawGizmosSelected()
  {
    if (!this.enabled)
      return;
    Gizmos.color = Color.yellow;
    Vector3 center = !Application.isPlaying ? this.centerOfMass : this.rigidbody.centerOfMass;
    // TransformDirection applies the object's rotation but not its scale to the offset.
    Gizmos.DrawCube(this.transform.position + this.transform.TransformDirection(center), Vector3.one * 0.02f);
  }
}
