/*
 * Draws the level selection menu, one row per level of the current product. Each row holds a
 * button for each of the level's documents, then a toggle that makes the level current and shows
 * its description as a tooltip. Document buttons open the file through the platform's URL handler.
 */
using UnityEngine;
using System.IO;

public class ChooseGameMode : MonoBehaviour
{
	public GUIStyle buttonStyle;
	public GUIStyle buttonStyleDisabled;
	public GUIStyle PDFbuttonStyle;
    public GUIStyle RBCbuttonStyle;
	public GUIStyle descriptionTextStyle;
	public GUIStyle descriptionTextStyle2;

	void OnGUI ()
	{
        // Every control is greyed out while the achievement window is drawn.
        GUI.enabled = !MenuNavigation.bDrawAchievementWindow;
        GUILayout.BeginArea(new Rect(100, 60, 685, 470));
		GUILayout.Label("Hover over table for description.",descriptionTextStyle);

        foreach (LevelInfo info in ProductInfo.current.levels)
		{
			GUILayout.BeginVertical();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			foreach (var documentRef in info.documents) {
				GUI.enabled = !MenuNavigation.bDrawAchievementWindow;
                GUIStyle style = Path.GetExtension(documentRef.href) == ".rbc" ? RBCbuttonStyle : PDFbuttonStyle;
				// The && short-circuits, so no button is drawn for an href without a file name.
				if(Path.GetFileName(documentRef.href) != string.Empty && GUILayout.Button(GUIContent.none,style)) {
					string location = Path.GetDirectoryName(Application.dataPath);
					// The path is the folder above Application.dataPath, then the product's
					// documentbase, then the href.
					string documentLocation = Path.Combine(Path.Combine(location,ProductInfo.current.documentbase),documentRef.href);
					Debug.Log("Opening document " + documentLocation);
					Application.OpenURL(documentLocation);
				}
			}
			if (GUILayout.Toggle(LevelInfo.current == info, new GUIContent(info.name, info.description), buttonStyle))
                LevelInfo.current = info;

            GUILayout.Label(GUI.tooltip, descriptionTextStyle2);
			// Clearing the tooltip here keeps it from being carried into the following rows.
			GUI.tooltip = null;

			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
		}
        
        GUILayout.EndArea();
	}
}
