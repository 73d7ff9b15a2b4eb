using UnityEngine;

public class BoundPosition : MonoBehaviour
{
	public float maxX = 0.65f;
	public float maxY = 1f;
	public float maxZ = 1.25f;
	
	void FixedUpdate ()
	{
		HeldObject o = GetComponent<HeldObject>();
		
		if (o && o.owner) {
			return;
		}

		Vector3 position = transform.position;

		if(position.x > maxX)
		{
			// Reset to a known position and velocity
			position.x = 0.6f;
			position.y = 2;
			position.z += 0.2f;
			transform.position = position;
			rigidbody.velocity = Vector3.zero;
		} 
		else if(position.x < -maxX)
		{
			// Reset to a known position and velocity
			position.x = -0.6f;
			position.y = 2;
			position.z += 0.2f;
			transform.position = position;
			rigidbody.velocity = Vector3.zero;
		}

		if(position.z > maxZ)
		{
			// Reset to a known position and velocity
			position.z = 1.2f;
			position.y = 2;
			position.x += 0.2f;
			transform.position = position;
			rigidbody.velocity = Vector3.zero;
		} 
		else if(position.z < -maxZ)
		{
			// Reset to a known position and velocity
			position.z = -1.2f;
			position.y = 2;
			position.x += 0.2f;
			transform.position = position;
			rigidbody.velocity = Vector3.zero;
		}

		// if we fell off the world
		if(position.y < -maxY)
		{
			// Reset to a known position and velocity
			position.y = 2;
			transform.position = position;
			rigidbody.velocity = Vector3.zero;
		}

	}
}
