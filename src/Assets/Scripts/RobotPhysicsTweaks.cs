using UnityEngine;

[RequireComponent(typeof (Rigidbody))]
public class RobotPhysicsTweaks : MonoBehaviour
{
  public Vector3 centerOfMass;

  private void Reset()
  {
    Vector3 vector3 = this.transform.InverseTransformPoint(this.GetComponent<RobotControl>().CalculateBounds().center);
    this.centerOfMass = vector3;
  }

  private void Awake()
  {
    Debug.Log((object) ("RobotPhysicsTweaks active on " + this.gameObject.name));
    this.rigidbody.centerOfMass = this.centerOfMass;
  }

  private void OnDrawGizmosSelected()
  {
    if (!this.enabled)
      return;
    Gizmos.color = Color.yellow;
    Vector3 vector3 = !Application.isPlaying ? this.centerOfMass : this.rigidbody.centerOfMass;
    Gizmos.DrawCube(this.transform.position + this.transform.TransformDirection(vector3), Vector3.one * 0.02f);
  }
}
