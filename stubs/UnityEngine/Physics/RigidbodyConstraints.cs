// Stand-in for Unity's RigidbodyConstraints, with Unity's values.
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionY = 4,
		FreezeRotationX = 16,
		FreezeRotationZ = 64
	}
}
