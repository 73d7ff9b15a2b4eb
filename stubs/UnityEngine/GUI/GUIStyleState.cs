// Stand-in for Unity's GUIStyleState: the background and text colour of one state of a GUIStyle.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;

		internal GUIStyleState Copy()
		{
			return (GUIStyleState)MemberwiseClone();
		}
	}
}
