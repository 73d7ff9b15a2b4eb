/*
 * Draws the current level's schematic and places a toggle over each starting point. A toggle is
 * red or blue by alliance, and clicking it sets the current starting point.
 */
using UnityEngine;

public class ChooseStartingPoint : MonoBehaviour
{
	public GUIStyle autonomousCheckboxStyle;
	public GUIStyle descriptionTextStyle;
	public GUIStyle labelTextStyle;
	public GUIStyle dropDownButtonStyle;
	public GUIStyle dropDownBoxStyle;
	public GUIStyle dropDownListStyle;
    public GUIStyle blueButton;
    public GUIStyle redButton;

	void OnGUI ()
	{
        GUI.enabled = !MenuNavigation.bDrawAchievementWindow;
		GUI.BeginGroup(new Rect(295,60,500,500));

        GUI.BeginGroup(new Rect(180, 0, 310, 310), LevelInfo.current.schematic.image.GetImage());
		// These are the scale factors from image pixels to the 310-pixel box, e.g. a
		// 620-pixel-wide image gives w = 0.5, so a feature at x = 400 lands at 200.
		float w = 310f/LevelInfo.current.schematic.image.GetImage().width;
		float h = 310f/LevelInfo.current.schematic.image.GetImage().height;
		foreach(LevelInfo.StartingPoint sp in LevelInfo.current.startpoints) {
			Serialization.Vector2 l = LevelInfo.current.schematic.features.Lookup(sp.name).location;
            GUIStyle s = sp.color == AllianceColor.Red ? redButton : blueButton;
			// Half the style's fixed size is subtracted so the button is centered on the point,
			// and the selected one is matched by name.
			if(GUI.Toggle(new Rect(l.x*w-s.fixedWidth/2f,l.y*h-s.fixedHeight/2f,s.fixedWidth,s.fixedHeight),LevelInfo.currentStartingPoint.name == sp.name,GUIContent.none,s)) {
				LevelInfo.currentStartingPoint = sp;
			}
		}
		GUI.EndGroup();

        GUI.Label(new Rect(0, 330, 485, 70), "Click on a Start Point above to choose it.", descriptionTextStyle);

		GUI.EndGroup();
	}
}
