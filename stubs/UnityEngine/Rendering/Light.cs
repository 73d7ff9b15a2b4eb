// Stand-in for Unity's Light: a behaviour that can be switched on and off; it lights nothing.
namespace UnityEngine
{
	public class Light : Behaviour
	{
	}
}
