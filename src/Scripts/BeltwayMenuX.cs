/*
 * Draws the beltway level menu with Unity's immediate-mode GUI. Awake collects the levels whose
 * category is "beltway", and Awake and OnEnable move LevelInfo.current into that set. Each OnGUI
 * pass draws table toggles, the level's description and document buttons, and a schematic of
 * starting-point toggles. Clicks are written to LevelInfo.current or
 * LevelInfo.currentStartingPoint, and the next pass redraws from them.
 */
using UnityEngine;
using System.Linq;

public class BeltwayMenuX : MonoBehaviour
{
	public Rect contentArea;
	public Rect titleArea;
	public Rect leftArea;
	public Rect rightArea;
	public Rect schemRect;
	public GUIStyle beltwayTitle;
	public GUIStyle tableButtons;
	public GUIStyle descriptionText;
	public GUIStyle pFDStyle;
    public GUIStyle spTitle;
    LevelInfo[] beltwayTables;
    public GUIStyle blueButton;
    public GUIStyle redButton;

    void Awake ()
    {
        // A counting pass sizes the array so the loop below fills it exactly, in the levels'
        // original order.
        beltwayTables = new LevelInfo[ProductInfo.current.levels.Where(a => a.category == "beltway").Count()];
        int count = 0;

        foreach(LevelInfo l in ProductInfo.current.levels)
        {
            if(l.category == "beltway")
            {
                beltwayTables[count] = l;
                count++;
            }
        }

        // A current level from another category falls back to the first beltway table.
        if (!beltwayTables.Contains(LevelInfo.current))
            LevelInfo.current = beltwayTables[0];
	}

    void OnEnable()
    {
        if (!beltwayTables.Contains(LevelInfo.current))
            LevelInfo.current = beltwayTables[0];
    }

    void OnGUI()
    {
        GUILayout.BeginArea(contentArea);

        GUILayout.BeginArea(leftArea);

        GUILayout.Label("HIGHRISE BELTWAY", beltwayTitle);

        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();
        int j = 0;
        for (int i = 0; i < beltwayTables.Count(); i++)
        {
            // Toggles 0 to 3 fill the first column; from the fifth on, that column closes and the
            // rest go in a new nested group.
            if (i == 4)
            {
                GUILayout.EndVertical();
                GUILayout.BeginHorizontal();
                GUILayout.BeginVertical();
            }

            // A toggle is on when its name matches the current level, so the row acts as a radio
            // group.
            if (GUILayout.Toggle(LevelInfo.current.name == beltwayTables[i].name, beltwayTables[i].name, tableButtons))
                LevelInfo.current = beltwayTables[i];

            if (i == (j * 4))
                j++;
        }
        if (beltwayTables.Count() > 4)
            GUILayout.EndVertical();
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();
        GUILayout.Label(LevelInfo.current.name + ":", descriptionText);
        GUILayout.Label(LevelInfo.current.description, descriptionText);
		GUILayout.EndVertical();
	
		foreach(DocumentRef documentRef in LevelInfo.current.documents) {
			if(System.IO.Path.GetFileName(documentRef.href) != string.Empty) {
				if(GUILayout.Button(GUIContent.none,pFDStyle)) {
					// The base is the folder holding the data folder: with data at Game/App_Data,
					// documentbase docs and href a.pdf, this opens Game/docs/a.pdf.
					string location = System.IO.Path.GetDirectoryName(Application.dataPath);
					string documentLocation = System.IO.Path.Combine(System.IO.Path.Combine(location,ProductInfo.current.documentbase),documentRef.href);
                    Debug.Log("Opening document " + documentLocation);
                    Application.OpenURL(documentLocation);
				}
			}
		}
		GUILayout.EndHorizontal();

		GUILayout.EndArea();

		GUILayout.BeginArea(rightArea);
		GUILayout.Label("CHOOSE A STARTING POINT", spTitle);
		GUILayout.EndArea();
		
		GUILayout.EndArea();

        GUI.BeginGroup(schemRect, LevelInfo.current.schematic.image.GetImage());
		// Maps image pixels onto 310 units: a 620-pixel-wide image gives w = 0.5, so a feature at
		// x = 400 lands at 200, and subtracting half the button size centers the toggle there.
		float w = 310f/LevelInfo.current.schematic.image.GetImage().width;
		float h = 310f/LevelInfo.current.schematic.image.GetImage().height;
		foreach(LevelInfo.StartingPoint sp in LevelInfo.current.startpoints) {
			Serialization.Vector2 l = LevelInfo.current.schematic.features.Lookup(sp.name).location;
            GUIStyle s = sp.color == AllianceColor.Red ? redButton : blueButton;
			if(GUI.Toggle(new Rect(l.x*w-s.fixedWidth/2f,l.y*h-s.fixedHeight/2f,s.fixedWidth,s.fixedHeight),LevelInfo.currentStartingPoint.name == sp.name,GUIContent.none,s)) {
				LevelInfo.currentStartingPoint = sp;
			}
		}
		GUI.EndGroup();
	}
}
