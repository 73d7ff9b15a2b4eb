// Stand-in for Unity's GUISettings: the text-field settings of a GUISkin.
namespace UnityEngine
{
	public class GUISettings
	{
		public Color cursorColor;
	}
}
