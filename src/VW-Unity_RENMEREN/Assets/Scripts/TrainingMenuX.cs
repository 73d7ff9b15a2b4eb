/*
 * Draws a menu of the product's levels whose category is "training", lets the user pick one into
 * LevelInfo.current, and shows that level's name, description and document buttons. Awake copies
 * the training levels into an array in their original order. Awake and OnEnable both make sure
 * LevelInfo.current is one of those levels. OnGUI redraws every frame in nested layout areas. The
 * left column's toggles write LevelInfo.current, and the right column reads it back.
 */
using System.IO;
using System.Linq;
using UnityEngine;


public class TrainingMenuX : MonoBehaviour
{
    #region Variables
    public Rect contentArea;
    public Rect titleArea;
    public Rect lowerContent;
    public Rect lowerLeft;
    public Rect lowerRight;
    public Rect pdfRect;
    
    public GUIStyle trainingTitle;
    public GUIStyle tableButtons;
    public GUIStyle descriptionText;
    public GUIStyle blackDividerStyle;
    public GUIStyle pFDStyle;
    
	private LevelInfo[] trainingTables;
	#endregion

	#region Unity API
	void Awake()
    {
		// The array is sized to the exact number of training levels, so the fill loop below never
		// runs past its end.
		trainingTables = new LevelInfo[ProductInfo.current.levels.Where(a => a.category == "training").Count()];
		
		int index = 0;
		foreach (LevelInfo level in ProductInfo.current.levels)
		{
			if (level.category == "training")
			{
				trainingTables[index] = level;
				index++;
			}
		}
		
		// If the current level is not a training level, the first one is selected. At least one
		// training level must exist here.
		if (!trainingTables.Contains(LevelInfo.current))
		{
			LevelInfo.current = trainingTables[0];
		}
    }
    
    void OnEnable()
    {
		if (!trainingTables.Contains(LevelInfo.current))
		{
			LevelInfo.current = trainingTables[0];
		}
    }
    
    void OnGUI()
    {
    	    	
    	GUILayout.BeginArea(contentArea);
    	
    	//### TITLE AREA ###
    	GUILayout.BeginArea(titleArea);
    	GUILayout.Label("CHOOSE TRAINING TABLE", trainingTitle);
    	GUILayout.EndArea();
    	
        GUILayout.BeginArea(lowerContent);
        
        #region Left Col Select Table
        GUILayout.BeginArea(lowerLeft);
        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();
	        
        for (int i = 0; i < trainingTables.Count(); i++)
        {
            // The first five tables fill the first column, and from index 5 on a new vertical
            // group starts. With 7 tables, this gives 5 in the first column and 2 in the second.
            if (i == 5)
            {
            	GUILayout.EndVertical();
            	GUILayout.BeginHorizontal();
        		GUILayout.BeginVertical();
            }
            
        	// The selected state is found by comparing names, so tables with the same name would
        	// show as selected together.
        	if (GUILayout.Toggle(LevelInfo.current.name == trainingTables[i].name, trainingTables[i].name, tableButtons))
        	{
        		LevelInfo.current = trainingTables[i];
        	}
        }
        
        if (trainingTables.Count() > 5)
            GUILayout.EndVertical();
        GUILayout.EndVertical();
                
        //spacing box
        GUILayout.Box(new GUIContent(), blackDividerStyle, GUILayout.Width(1), GUILayout.ExpandHeight(true));
        
        GUILayout.EndHorizontal();
        GUILayout.EndArea();
        #endregion
        
        #region Right Col Description
        GUILayout.BeginArea(lowerRight);
        
        GUILayout.BeginVertical();
        GUILayout.Label(LevelInfo.current.name.ToUpper()+":", descriptionText);
        GUILayout.Label(LevelInfo.current.description, descriptionText);
        
        GUILayout.BeginArea(pdfRect);
        foreach(var doc in LevelInfo.current.documents)
        {
            // Because of the short-circuit, no button is drawn for a document whose href has no
            // file name.
            if (Path.GetFileName(doc.href) != string.Empty && GUILayout.Button(GUIContent.none, pFDStyle))
            {
                string basePath = System.IO.Path.GetDirectoryName(Application.dataPath);
	            // The path is built as the parent of the data folder, then documentbase, then
	            // href. If href is rooted, Path.Combine returns href alone.
	            string path = System.IO.Path.Combine(System.IO.Path.Combine(basePath, ProductInfo.current.documentbase), doc.href);
                Debug.Log("Opening document " + path);
                Application.OpenURL(path);
            }
        }
        GUILayout.EndArea();
        
        GUILayout.EndVertical();
        
        GUILayout.EndArea();
        #endregion
        
        GUILayout.EndArea();
        
        GUILayout.EndArea();
    }
    #endregion
}
