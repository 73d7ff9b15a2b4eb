// Stand-in for Unity's KeyCode, with Unity's numbers for the keys the game and the host name.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52
	}
}
