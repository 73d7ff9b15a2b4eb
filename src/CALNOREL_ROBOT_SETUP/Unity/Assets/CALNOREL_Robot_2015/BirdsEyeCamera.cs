/*
 * Top-down orthographic camera: while its Camera is enabled, dragging with the left or middle
 * mouse button pans it and the scroll wheel zooms it, all clamped. After the Camera is disabled,
 * it snaps back once to the default view.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class BirdsEyeCamera : MonoBehaviour 
{  
  public float xSpeed = 2.0F;
  public float zSpeed = 2.0F;
  public float scrollSpeed = 100.0F;

  public float size = 1.5f;
  public float sizeMin = .5f;
  public float sizeMax = 1.55F;

  public float x = 0;
  public float z = 0;

  public float xLimit = 0.6F;
  public float zLimit = 1.2F;

  private bool setOnDisable;

  public void LateUpdate() 
  {
    if (!this.GetComponent<Camera>().enabled) {
      if (!setOnDisable) {
        size = 1.5F;
        x = 0;
        z = 0;
        GetComponent<Camera>().orthographicSize = size;
        // Field x sets world Z and field z sets world X.
        transform.position = new Vector3(z, transform.position.y, x);

        setOnDisable = true;
      }
    } else {
      if (setOnDisable) {
        setOnDisable = false;
      }

      if (Input.GetMouseButton(0) || Input.GetMouseButton(2))
      {
        // The pan step grows with zoom size: with size 1.5 and a Mouse X of 1, x changes by -2 *
        // 1.5 * 0.02 = -0.06.
        x += Input.GetAxis("Mouse X") * -xSpeed * size * 0.02f;
        z += Input.GetAxis("Mouse Y") * zSpeed * size * 0.02f;
      }
      
      size -= Input.GetAxis("Mouse ScrollWheel") * scrollSpeed;
      
      
      x = Mathf.Clamp(x, -xLimit, xLimit);
      z = Mathf.Clamp(z, -zLimit, zLimit);
      size = Mathf.Clamp(size, sizeMin, sizeMax);

      GetComponent<Camera>().orthographicSize = size;
      transform.position = new Vector3(z, transform.position.y, x);
    }
  }
}
