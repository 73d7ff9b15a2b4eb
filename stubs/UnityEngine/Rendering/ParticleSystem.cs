// Stand-in for Unity's ParticleSystem: holds its emission settings; emits nothing.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float startSize = 1;
		public Color startColor = Color.white;
		public bool enableEmission = true;
		public float emissionRate = 10;
	}
}
