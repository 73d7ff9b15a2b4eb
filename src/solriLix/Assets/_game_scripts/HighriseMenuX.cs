/*
 * Menu for choosing a Highrise table and its starting point. Awake gathers the levels whose
 * category is "highrise" and makes sure LevelInfo.current is one of them, and OnEnable repeats
 * that check whenever the menu is shown again. Both fall back to the first table, so at least one
 * such level must exist. OnGUI lets the player pick a table, open its documents and pick a
 * starting point on the table's schematic.
 */
using System;
using System.IO;
using UnityEngine;
using System.Linq;

public class HighriseMenuX : MonoBehaviour {
	public Rect contentArea;
	public Rect titleArea;
	public Rect leftArea;
	public Rect rightArea;

    public Rect schemRect;

    public GUIStyle highriseTitle;
	public GUIStyle tableButtons;
	public GUIStyle descriptionText;
	public GUIStyle pFDStyle;
	public GUIStyle spTitle;
	public GUIStyle redButton;
	public GUIStyle blueButton;
	private LevelInfo[] highriseTables;

	public float guiSpace;

	void Awake () {
		// Counting first and then filling keeps the tables in product order.
		highriseTables = new LevelInfo[ ProductInfo.current.levels.Where(a=>a.category=="highrise").Count() ];
		int i=0;
		foreach(LevelInfo info in ProductInfo.current.levels){
			if(info.category == "highrise") {
				highriseTables[i] = info;
				i++;
			}
		}
		if(!highriseTables.Contains(LevelInfo.current))
			LevelInfo.current = highriseTables[0];
	}

	void OnEnable () {
		if(!highriseTables.Contains(LevelInfo.current))
			LevelInfo.current = highriseTables[0];
	}

	void OnGUI () {
		GUILayout.BeginArea(contentArea);

			// --Left Column Content--
			GUILayout.BeginArea(leftArea);
			GUILayout.Label("CHOOSE HIGHRISE TABLE", this.highriseTitle);

			// Choose table
			GUILayout.BeginHorizontal();

			GUILayout.BeginVertical ();
			int j=0;
			// The first four table buttons sit in one vertical group, and a new group begins at
			// index 4.
			for (int i=0; i<highriseTables.Count(); i ++) {
				if(i==4){ 
					GUILayout.EndVertical(); 
					GUILayout.BeginHorizontal(); 
					GUILayout.BeginVertical(); 
				}
				if (GUILayout.Toggle (LevelInfo.current.name == highriseTables [i].name, highriseTables [i].name, this.tableButtons)) {
					LevelInfo.current = highriseTables [i];
				}
				if(i==4*j){ j++; }
			}
			if(highriseTables.Count()>4){ GUILayout.EndVertical(); }
			GUILayout.EndVertical ();

			GUILayout.EndHorizontal ();

			// pdfs
            foreach (DocumentRef doc in LevelInfo.current.documents) {
				// Only documents whose href has a file name get a button; the path is built from
				// the folder above Application.dataPath, then documentbase, then href.
				if (Path.GetFileName(doc.href) != string.Empty && GUILayout.Button (GUIContent.none, this.pFDStyle)) {
					string projectRoot = Path.GetDirectoryName (Application.dataPath);
					string pdfPath = Path.Combine (Path.Combine (projectRoot, ProductInfo.current.documentbase), doc.href);
					Debug.Log ("Opening document " + pdfPath);
					Application.OpenURL(pdfPath);
				}
			}

			// ==========
			// RIGHT COLUMN
			// ==========
			GUILayout.EndArea ();


			GUILayout.BeginArea(rightArea);
			GUILayout.BeginVertical ();
			GUILayout.Label(LevelInfo.current.name.ToUpper() + ":", this.descriptionText);
			GUILayout.Label(LevelInfo.current.description, descriptionText);
			GUILayout.Space(guiSpace);



			GUILayout.EndVertical ();			
			GUILayout.EndArea ();
		GUILayout.EndArea ();

        GUI.BeginGroup(schemRect, LevelInfo.current.schematic.image.GetImage());
        GUILayout.Label("CHOOSE A STARTING POINT", this.spTitle);
        // Scales schematic coordinates to the 310-pixel drawing. Example: for a 620-pixel-wide
        // image tX is 0.5, so a feature at x 400 maps to 200, less half the button width to centre
        // the button.
        float tX = 310.0f / LevelInfo.current.schematic.image.GetImage().width;
        float tY = 310.0f / LevelInfo.current.schematic.image.GetImage().height;
        foreach(LevelInfo.StartingPoint p in LevelInfo.current.startpoints){
			Serialization.Vector2 loc = LevelInfo.current.schematic.features.Lookup(p.name).location;
			// The button style follows the start point's alliance colour.
			GUIStyle buttonStyle = p.color==AllianceColor.Red?this.redButton:this.blueButton;
			if(GUI.Toggle(new Rect(loc.x*tX-(buttonStyle.fixedWidth/2),loc.y*tY-(buttonStyle.fixedHeight/2),buttonStyle.fixedWidth,buttonStyle.fixedHeight), LevelInfo.currentStartingPoint.name ==p.name, GUIContent.none, buttonStyle)){
				LevelInfo.currentStartingPoint = p;
			}

			
        }
        GUI.EndGroup();
	}
}
