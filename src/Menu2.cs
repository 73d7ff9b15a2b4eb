/*
 * Builds the main menu each frame with Unity's immediate-mode GUI: four tab toggles, the selected
 * tab's content, and a row of fixed buttons. Awake splits ProductInfo.current.levels into
 * training, highrise and beltway arrays. It also selects the robots tab, switches an unknown
 * platform to PC, and finds the robot preview objects. OnGUI reads these arrays and writes the
 * chosen robot or level into RobotInfo.current and LevelInfo.current, which the Start button then
 * loads. Update quits the application whenever the current platform is anything but PC. The badge
 * button reloads the passed achievements and toggles a window that lays them out in rows of five.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Menu2: MonoBehaviour
{
	public const string ROBOTS_B = "ROBOTS";
	public const string TRAINING_B = "TRAINING";
	public const string HIGHRISE_B = "HIGHRISE";
	public const string BELTWAY_B = "BELTWAY";
	
	public const string BADGES_W = "BADGES";
	public const string WEB_W = "WEB";
	public const string SETTINGS_W = "SETTINGS";
	
	/// <summary>
	/// Taken from the same GameObject in Awake; OnGUI swaps its texture every frame according to
	/// the selected tab.
	/// </summary>
	private GUITexture background;
	
	/// <summary>
	/// Indexed 0 to 3 by the robots, training, highrise and beltway tabs, so it needs at least four
	/// entries.
	/// </summary>
	public List<Texture> backgroungTextures = new List<Texture>();
	
	/// <summary>
	/// Static, so it is shared by all instances, but Awake resets it to the robots tab whenever the
	/// menu starts.
	/// </summary>
	private static string selected_tab = null;
	private static string selected_window; 
	
	public GUIStyle chooseRobotButton;
	public Rect chooseRobotButtonRect;
	
	
	public GUIStyle trainingButton;
	public Rect trainingButtonRect;
	

	public GUIStyle highriseButton;
	public Rect highriseButtonRect;
	
	
	public GUIStyle beltwayButton;	
	public Rect beltwayButtonRect;
	
	
	public GUIStyle navigationTitleText;
	
	
	public GUIStyle backButton;
	public Rect backButtonRect;
	
	public GUIStyle badgeButton;
	public Rect badgeButtonRect;
	
	public GUIStyle startButton;
	public Rect startButtonRect;
	
	public GUIStyle webButton;
	public Rect webButtonRect;
	
	public GUIStyle settingsButton;
	public Rect settingsButtonRect;
	
	public GUIStyle blackDividerStyle;
	public Rect blackDividerRect;
	
	public GUIStyle robotTabChooseTitle;
	public GUIStyle robotTabCurrentTitle;
	
	public GUIStyle selectRobotButton;
	public Rect selectRobotButtonRec;
	
	public Rect currentRobotTitleRect;
	
	public GUIStyle currentDecriptText;
	
	public Rect descriptRect;
	
	public Rect highriseDescRect;
	
	public GUIStyle beltwayDescriptStyle;
	public GUIStyle chooseSPTitle;
	public Rect beltwaySPRect;
	
	private RobotStats robotStats;
	
	private List<Achievement> _AchievementsToShow = new List<Achievement>();
	
	/// <summary>
	/// When the window is open for the achievements
	/// </summary>
	public Rect AchievementsWindowRect;
	public Rect AchievementsWindowAreaRect;
	
	public GUIStyle AchievementwindowStyle;
	public GUIStyle BadgeStyle;
	public GUIStyle DiamondStyle;
	
	public int linespace = 0;

	
	
	public GUIStyle closeButton;
	public Rect closeButtonRect;
	
	public Rect PDFButtonRect;
	public GUIStyle PDFButtonStyle;
	
	public GUIStyle fullNameTextStyle;
	public float lineSpaceForName = 10.0f;
	
	
	private string topRightTitle = string.Empty;
	private string startingPointLabel = string.Empty;
	
	private string fullName;
	
	/// <summary>
	/// Loads all of the achievements that the player passed
	/// </summary>
	void LoadAchievements()
	{
		// Keeps only achievements whose passed flag is set, in the order GetAchievements returns
		// them.
		_AchievementsToShow = Session.current.GetAchievements().Where(ach => ach.passed).ToList();
	}
	
	
	public void drawTrainingLevels()
	{
		
	}
	
	// Toggled when "Badges" is clicked on
	public static bool bDrawAchievementWindow = false;
	
	public GUIStyle topRightTitleStyle;
	public GUIStyle whiteLabelTextStyle;
	
	/// <summary>
	/// Draws the Achievement badge window
	/// </summary>
	public void drawAchievmentWindow()
	{	
		// Forces controls on so the badge window's button responds; GUI stays enabled for
		// everything drawn after it this frame.
		GUI.enabled = true;
		GUILayout.BeginArea(AchievementsWindowAreaRect, AchievementwindowStyle);
		
			fullName = Session.current.GetUserFullName();
		
			// An empty name is shown as "Guest", so the header reads "Guest's Badges: ".
			if (fullName == string.Empty)
			{
				fullName = "Guest";
			}
		
			GUILayout.Label(fullName + "'s Badges: ", fullNameTextStyle );
			
			// The plain GUI.Button takes PDFButtonRect relative to the open area. It needs a
			// PDFGeneration component on this same GameObject.
			if (GUI.Button(PDFButtonRect, "Create PDF", PDFButtonStyle))
			{
				GetComponent<PDFGeneration>().GeneratePDF();
			}
			
			GUILayout.Space (lineSpaceForName);
			
		GUILayout.BeginVertical();	
			GUILayout.Space(10);
			
			GUILayout.BeginHorizontal();
			
			// Rows hold five badges. The row starts when i equals row * 5, and row only advances
			// on those same indices, so new rows begin at 0, 5, 10 and so on. With 7 badges: row
			// one has badges 0 to 4, and row two has badges 5 and 6. At i == 0 the extra
			// EndHorizontal closes the empty group opened just above, and linespace is skipped
			// before the first row.
			int row = 0;
			for (int i = 0; i < _AchievementsToShow.Count; i++)
			{
				if (i == row * 5)
				{
					GUILayout.EndHorizontal();	
					if (i != 0)
						GUILayout.Space (linespace);
					GUILayout.BeginHorizontal();	
				}
				
				// A copy per badge, so setting its background to this achievement's icon leaves
				// the shared BadgeStyle unchanged.
				GUIStyle badgestyleBackground = new GUIStyle(BadgeStyle);
				badgestyleBackground.normal.background = _AchievementsToShow[i].icon.GetImage();
				
				string lessonTitle = _AchievementsToShow[i].name.Trim();
					
				GUILayout.Label(lessonTitle, badgestyleBackground);	
				
				
				// Places a diamond between neighbours only. With 7 badges there are diamonds after
				// 0 to 3 and after 5, but none after 4, which ends a row, or after 6, which is
				// last.
				if (i + 1 < _AchievementsToShow.Count && i + 1 != row * 5)
					GUILayout.Label(string.Empty, DiamondStyle );
				
					
				if (i == row * 5)
				{
					row++;
				}
				
				
			}
			
			GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
	
	public GUIStyle topBoxAreaStyle; 
	
	public Rect WindowRect;
	
	
	//SettingsWindow
	public GUIStyle windowStyle;
	
	
	public Texture2D RVWBanner;
	
	void Awake() 
	{
		Application.targetFrameRate = 60;
		background = GetComponent<GUITexture>();
		background.texture = backgroungTextures[0];
		
		
		
		// Each array is sized by counting its category first, so the fill loop below can index
		// without resizing.
		trainingTables = new LevelInfo[ProductInfo.current.levels.Where(a=>a.category == "training").Count()]; ;
		highRiseTables = new LevelInfo[ProductInfo.current.levels.Where(a=>a.category == "highrise").Count()]; ;
		beltWayTables = new LevelInfo[ProductInfo.current.levels.Where(a=>a.category == "beltway").Count()]; ;
		
		int iTraining = 0;
		int iHighRise = 0;
		int iBeltway = 0;
		// Category matching is exact and case-sensitive; a level in any other category lands in no
		// array. Each array keeps ProductInfo's order.
		foreach(LevelInfo level in ProductInfo.current.levels)
		{
			if (level.category == "training")
			{
				trainingTables[iTraining] = level;
				iTraining++;
			}
			if (level.category == "highrise")
			{
				highRiseTables[iHighRise] = level;
				iHighRise++;
			}
			if (level.category == "beltway")
			{
				beltWayTables[iBeltway] = level;
				iBeltway++;
			}
		}
		
		
		
		selected_tab = ROBOTS_B;
		// Only an unknown platform is replaced with PC; any other non-PC value is left, and Update
		// then quits.
		if (PlatformInfo.current.id == TPlatformType.URAI_UNKNOWN)
		{
			PlatformInfo.current = PlatformInfo.Find(TPlatformType.PC);
		}		
		
		// Both objects are looked up by exact name and must exist in the scene, or GetComponent is
		// called on null.
		RobotPreview = GameObject.Find("Robot Preview").GetComponent<RobotPreview>();
		RobotPreview.enabled = true;
		
		PreviewCamera = GameObject.Find("Preview Camera").GetComponent<Camera>();
		PreviewCamera.enabled = true;
	}
	
	void Update() {
		// Checked every frame, so a platform change after Awake also ends the application.
		if (PlatformInfo.current.id != TPlatformType.PC)
		{
			Debug.LogError("Wrong platform");
			Application.Quit();
		}
	}
	
	void OnGUI() {		
	
		GUILayout.BeginArea(chooseRobotButtonRect);
		// The toggle is drawn "on" for the current tab. Clicking it again returns false and leaves
		// selected_tab unchanged, so a tab can't be deselected; clicking another tab returns true
		// and selects it.
		if(GUILayout.Toggle(selected_tab == ROBOTS_B, GUIContent.none, chooseRobotButton) ) {
			selected_tab = ROBOTS_B;
		}
		GUILayout.Label(ROBOTS_B, navigationTitleText);
		GUILayout.EndArea();
		
		GUILayout.BeginArea(trainingButtonRect);
		
		if(GUILayout.Toggle(selected_tab == TRAINING_B, GUIContent.none, trainingButton) ) {
			selected_tab = TRAINING_B;
		}
		GUILayout.Label(TRAINING_B, navigationTitleText);
		GUILayout.EndArea();
		
		GUILayout.BeginArea(highriseButtonRect);
		if(GUILayout.Toggle(selected_tab == HIGHRISE_B, GUIContent.none, highriseButton) ) {
			selected_tab = HIGHRISE_B;
		}
		GUILayout.Label(HIGHRISE_B, navigationTitleText);
		GUILayout.EndArea();
		
		
		GUILayout.BeginArea(beltwayButtonRect);
		if(GUILayout.Toggle(selected_tab == BELTWAY_B, GUIContent.none, beltwayButton) ) {
			selected_tab = BELTWAY_B;
		}
		GUILayout.Label(BELTWAY_B, navigationTitleText);
		GUILayout.EndArea();
		
		
		// Each case re-applies background and preview state every frame. Only the robots tab shows
		// the 3D preview and camera.
		switch(selected_tab)
		{
		case ROBOTS_B:
		background.texture = backgroungTextures[0];
		RobotPreview.enabled = true;
		PreviewCamera.enabled = true;
		GUILayout.BeginArea(selectRobotButtonRec);
		GUILayout.Label("CHOOSE ROBOT", robotTabChooseTitle);			
		// Each robot is a toggle that is on for RobotInfo.current; clicking one makes it current,
		// and names are shown upper-cased.
		foreach( RobotInfo robot in RobotInfo.List) 
			if(GUILayout.Toggle(RobotInfo.current == robot, robot.name.ToUpper(), selectRobotButton) ) 
				RobotInfo.current = robot;
		
		GUILayout.EndArea();
		
		GUILayout.BeginArea(currentRobotTitleRect);
		
		GUILayout.Label(RobotInfo.current.name.ToUpper(),robotTabCurrentTitle);
		
		GUILayout.EndArea();
		
		break;
		
		case TRAINING_B:
		RobotPreview.enabled = false;
		PreviewCamera.enabled = false;
		background.texture = backgroungTextures[1];
		GUILayout.BeginArea(selectRobotButtonRec);
		GUILayout.Label("CHOOSE TRAINING TABLE", robotTabChooseTitle);			
		
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical();
		int j = 0;
		for(int i=0; i<trainingTables.Count(); i++)
			
			
		{
			// The fifth entry (i == 4) closes the first column of four and opens a new group. This
			// check fires only once, so every entry from the fifth onward lands in that second
			// group.
			if (i == 4)
			{
				GUILayout.EndVertical();
				GUILayout.BeginHorizontal();
				GUILayout.BeginVertical();
			}
			// Selection is compared by name, so the entry shows as selected whenever the current
			// level has the same name.
			if(GUILayout.Toggle(LevelInfo.current.name == trainingTables[i].name, trainingTables[i].name, selectRobotButton) ) 
				LevelInfo.current = trainingTables[i];	
			
			if (i ==  4 * j)
			{
				j++;
			}
			
					
		}
		if (trainingTables.Count() > 4)
			GUILayout.EndVertical();
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
		
		GUILayout.BeginArea(blackDividerRect);
		GUILayout.Box(new GUIContent(), blackDividerStyle ,GUILayout.Width (1), GUILayout.ExpandHeight (true));
		GUILayout.EndArea();
		
		GUILayout.BeginArea(descriptRect);
		
		GUILayout.BeginVertical();
		GUILayout.Label(LevelInfo.current.name.ToUpper(),currentDecriptText);
		
		
		GUILayout.Label(LevelInfo.current.description, currentDecriptText);
		
		GUILayout.EndVertical();
		
		GUILayout.EndArea();	
		
		break;
		
		
		case HIGHRISE_B:
		RobotPreview.enabled = false;
		PreviewCamera.enabled = false;
		background.texture = backgroungTextures[2];
		GUILayout.BeginArea(selectRobotButtonRec);
		GUILayout.Label("CHOOSE HIGHRISE TABLE ", robotTabChooseTitle);			
		
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical();
		int k = 0;
		for(int i=0; i<highRiseTables.Count(); i++)
			
		{
			if (i == 4)
			{
				GUILayout.EndVertical();
				GUILayout.BeginHorizontal();
				GUILayout.BeginVertical();
			}
			if(GUILayout.Toggle(LevelInfo.current.name == highRiseTables[i].name, highRiseTables[i].name, selectRobotButton) ) 
				LevelInfo.current = highRiseTables[i];		
			
			if (i ==  4 * k)
			{
				k++;
			}
			
			
			
			
			
		}
		if (highRiseTables.Count() > 4)
			GUILayout.EndVertical();
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
		
		GUILayout.BeginArea(highriseDescRect);
		
		GUILayout.BeginVertical();
		GUILayout.Label(LevelInfo.current.name.ToUpper(),currentDecriptText);
		
		
		GUILayout.Label(LevelInfo.current.description, currentDecriptText);
		
		GUILayout.EndVertical();
		
		GUILayout.EndArea();	
		
		break;
		
		case BELTWAY_B:
		RobotPreview.enabled = false;
		PreviewCamera.enabled = false;
		background.texture = backgroungTextures[3];
		// Re-set every frame, so while this tab is shown the Start button always uses the first
		// beltway level; beltWayTables needs at least one entry.
		LevelInfo.current = beltWayTables[0];
		GUILayout.BeginArea(selectRobotButtonRec);
		GUILayout.Label("HIGHRISE BELTWAY",robotTabChooseTitle );			
		
		GUILayout.Space (10);
		GUILayout.Label(beltWayTables[0].description, beltwayDescriptStyle );
		
		GUILayout.EndArea();
		
		GUILayout.BeginArea(beltwaySPRect);
		GUILayout.Label("CHOOSE A STARTING POINT", chooseSPTitle);
		GUILayout.EndArea();
		
		break;
		}
		
		
		
		GUILayout.BeginArea(backButtonRect);
		
		if (GUILayout.Button (new GUIContent(string.Empty,string.Empty), backButton))
		{
			// Loads the scene at build index 0.
			Application.LoadLevel(0);
		}
		
		GUILayout.EndArea();
		
		GUILayout.BeginArea(startButtonRect);
		
		if (GUILayout.Button(new GUIContent(string.Empty, string.Empty), startButton))
		{
			// Starts whatever level is current, whether it was chosen in a table tab or forced by
			// the beltway tab.
			LevelInfo.current.scene.Load();
		}
		
		GUILayout.Label("START", navigationTitleText );
		
		GUILayout.EndArea();
		
		GUILayout.BeginArea(webButtonRect);
		if (GUILayout.Button(new GUIContent(string.Empty, string.Empty), webButton))
		{
			
		}
		GUILayout.EndArea();
		
		
		GUILayout.BeginArea(settingsButtonRect);
		if (GUILayout.Button(new GUIContent(string.Empty, string.Empty), settingsButton))
		{
			selected_window=SETTINGS_W;
		}
		GUILayout.EndArea();
		
		GUILayout.BeginArea(badgeButtonRect);
		if (GUILayout.Button(new GUIContent(string.Empty, string.Empty), badgeButton))
		{
			// Reloads the achievement list on every click, including the one that closes the
			// window.
			LoadAchievements();
			bDrawAchievementWindow = !bDrawAchievementWindow;
		}
		GUILayout.EndArea();
		// The window is drawn after the other buttons, so it layers over them.
		if (bDrawAchievementWindow) drawAchievmentWindow();
		
		switch(selected_window)
		{
			
		default:
			
			
			break;
		}
	}
	
	/// <summary>
	/// Found in Awake; OnGUI enables it only on the robots tab.
	/// </summary>
	private RobotPreview RobotPreview;
	
	private Camera PreviewCamera;
	
	/// <summary>
	/// Filled in Awake by category and read by the training, highrise and beltway tabs.
	/// </summary>
	private LevelInfo[] trainingTables;
	private LevelInfo[] highRiseTables;
	private LevelInfo[] beltWayTables;
	
	
	
	void drawWindow (int windowID) {}
	
	
	bool stateChange = false;
}
