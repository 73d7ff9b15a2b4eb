// Stand-in for Unity's Collision: what OnCollisionEnter/Exit receive about the other collider.
namespace UnityEngine
{
	public class Collision
	{
		internal Collision(Collider collider)
		{
			this.collider = collider;
		}

		public Collider collider { get; private set; }
	}
}
