/*
 * Orbits this camera around Target under mouse control. While the left button is held, mouse
 * movement changes the yaw x and pitch y, and the scroll wheel changes distance. In LateUpdate,
 * pitch and distance are clamped, the camera is placed behind the look-at point and turned to face
 * it, and the orthographic size is matched to the perspective view.
 */
using UnityEngine;
 
[RequireComponent ( typeof ( Camera ) )]
public class MouseOrbitImproved : MonoBehaviour
{  
  public Transform Target;
  public Vector3 LookAtOffset;
  public float xSpeed = 2.0F;
  public float ySpeed = -1.0F;
  public float scrollSpeed = 100.0F;
  
  public float distance = 65.0F;
  public float distanceMin = 50.0F;
  public float distanceMax = 150.0F;
  
  public float yMinLimit = 10F;
  public float yMaxLimit = 80F;
  
  public float x = -90F;
  public float y = 40F;
  
  void Start()
  {
  }
  
  void OnEnable()
  {
    if (rigidbody)
    {
      rigidbody.freezeRotation = true;
    }
  }
  
  public void LateUpdate()
  {
  
    if ( !Target )
    {
      return;
		}
    
    if (enabled)
    {
      if (Input.GetMouseButton(0))
      {
        // Mouse steps are scaled by the current distance, so the same mouse movement sweeps a
        // similar on-screen arc whether the camera is near or far.
        x += Input.GetAxis("Mouse X") * xSpeed * distance * 0.02f;
        y += Input.GetAxis("Mouse Y") * ySpeed * distance * 0.02f;
      }
      
      distance -= Input.GetAxis("Mouse ScrollWheel") * scrollSpeed;
    }
    
    y = Mathf.Clamp(y, yMinLimit, yMaxLimit);
    
    distance = Mathf.Clamp(distance, distanceMin, distanceMax);
    
    Quaternion rotation = Quaternion.Euler(y, x, 0);
    Vector3 lookat = Target.position + Target.TransformDirection(LookAtOffset);
    transform.position = rotation * (-Vector3.forward) * distance + lookat;
    transform.rotation = rotation;

    // The half-height of the perspective view at this distance. For example, with distance 65 and
    // a 60° field of view, the size is 65·tan 30° ≈ 37.5, so switching to orthographic keeps a
    // similar framing.
    camera.orthographicSize = distance * Mathf.Tan(Mathf.Deg2Rad * camera.fieldOfView / 2);
  }
}
