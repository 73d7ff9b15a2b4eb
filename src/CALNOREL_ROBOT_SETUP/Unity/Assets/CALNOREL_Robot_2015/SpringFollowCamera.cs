/*
 * Follows Target by applying a damped spring force to this Rigidbody, pulling it toward a point
 * offset in the target's local frame while it aims at LookAtOffset from the target. The scroll
 * wheel changes the follow distance.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class SpringFollowCamera : MonoBehaviour 
{
  public Transform Target;
  public Vector3 DesiredOffset;
  public Vector3 LookAtOffset;

  public float Stiffness = 800.0f;
  public float Damping = 80.0f;

  public float smoothTime = 0.5f;

  public float scrollSpeed = 100.0F;
  
  public float distance = 65.0F;
  public float distanceMin = 50.0F;
  public float distanceMax = 150.0F;

  
  void OnEnable()
  {
    // Snaps to the rest position so the spring does not start far away from it.
    ResetPosition();
  }
  
  public void ResetPosition()
  {
    if (!enabled)
    {
      return;
    }

    if(Target) 
    {
      transform.position = GetDesiredPosition();
    }
  }
  
  protected Vector3 GetDesiredPosition()
  {
    distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * scrollSpeed, distanceMin, distanceMax);

    // Points back and up at 45 degrees: distance 65 gives (0, 45.96, -45.96), before DesiredOffset
    // is added and the sum is rotated into the target's frame.
    Vector3 distanceOffset = new Vector3(0, 1, -1).normalized * distance;
    Vector3 position = DesiredOffset + distanceOffset;

    return Target.position + Target.TransformDirection(position);
  }

  void FixedUpdate () 
  {
    if( Target == null ) 
    {
      return;
    }
    
    Vector3 lookPosition = Target.position + Target.TransformDirection(LookAtOffset);
    this.transform.LookAt( lookPosition, Target.up );

    // Calculate the displacement from the resting position
    Vector3 displacementFromResting = transform.position - GetDesiredPosition();

    // Calculate the spring force
    Vector3 springAcceleration = -Stiffness * displacementFromResting - Damping * rigidbody.velocity;

    rigidbody.AddForce( springAcceleration, ForceMode.Force ); 
  }
}
