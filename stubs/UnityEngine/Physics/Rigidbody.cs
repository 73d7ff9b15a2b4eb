// Stand-in for Unity's Rigidbody: holds its physical state; each fixed step its velocity moves it (no gravity, no forces between bodies);
// a body that uses gravity and hangs on no joint rests on the table, which stops it unless something sets its velocity again.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		internal Rigidbody()
		{
			useGravity = true;
		}

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; }
		public bool freezeRotation { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 centerOfMass { get; set; }

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		// ForceMode.Force on a body of unit mass.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += force * Time.fixedDeltaTime;
		}

		internal void Step()
		{
			if (isKinematic)
				return;
			Vector3 move = velocity * Time.fixedDeltaTime;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0)
				move.y = 0;
			transform.position += move;
			// a body resting on the table, not hanging on a joint: its friction stops what nothing drives again
			if (useGravity && GetComponent<Joint>() == null)
				velocity = Vector3.zero;
		}
	}
}
