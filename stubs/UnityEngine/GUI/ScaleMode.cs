// Stand-in for Unity's ScaleMode: how GUI.DrawTexture fits a texture into its rect.
namespace UnityEngine
{
	public enum ScaleMode
	{
		StretchToFill
	}
}
