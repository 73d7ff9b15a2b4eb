// Stand-in for Unity's Joint: links this body to connectedBody about a local axis.
namespace UnityEngine
{
	public class Joint : Component
	{
		internal Joint()
		{
			axis = Vector3.right;
		}

		public Rigidbody connectedBody { get; set; }
		public Vector3 axis { get; set; }
	}
}
