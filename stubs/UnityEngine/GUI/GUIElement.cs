// Stand-in for Unity's GUIElement: a component drawn on the screen in viewport space (GUIText, GUITexture).
namespace UnityEngine
{
	public abstract class GUIElement : Behaviour
	{
		internal abstract ScreenItem ToScreenItem();
	}
}
