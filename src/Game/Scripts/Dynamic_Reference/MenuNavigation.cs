/*
 * Draws a fixed 800x600 immediate-mode setup menu with three tabs (robot, table, start point), a
 * start button, a back button and a badge window. A tab click sets one of three page flags and
 * turns on the matching ChooseRobot, ChooseGameMode or ChooseStartingPoint component on this
 * object while turning off the other two. The robot preview and its camera run only on the robot
 * tab. Awake must run first, because it finds the preview objects that OnGUI later toggles and
 * opens the robot tab. The badge window lists the session's passed achievements five to a row and
 * can export them through a PDF component.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class MenuNavigation : MonoBehaviour
{
	public GUIStyle backgroundStyle;
	public GUIStyle chooseRobotButton, chooseRobotButtonActive;
	public Rect chooseRobotButtonRect;
	public GUIStyle chooseGameModeButton, chooseGameModeButtonActive;
	public Rect chooseGameModeButtonRect;
	public GUIStyle chooseStartPointButton, chooseStartPointButtonActive;
	public Rect chooseStartPointButtonRect;
	public GUIStyle startButton;
	public Rect chooseStartButtonRect;
	public GUIStyle backButton;
	public Rect backButtonRect;
	public GUIStyle badgeButton;
	public Rect badgeButtonRect;
	public Rect achievementRect;
	public GUIStyle achievementBackgroundStyle;
	public Rect AchievementsWindowRect;
	public Rect AchievementsWindowAreaRect;
	public GUIStyle AchievementwindowStyle,BadgeStyle,DiamondStyle;
	public int linespace;
	public GUIStyle closeButton;
	public Rect closeButtonRect,PDFButtonRect;
	public GUIStyle PDFButtonStyle;
	public GUIStyle fullNameTextStyle;
	string fullName;
	/// <summary>
	/// Cache of passed achievements, refilled by LoadAchievements on each badge-button click and
	/// read by drawAchievmentWindow on every frame it is drawn.
	/// </summary>
	private List<Achievement> _AchievementsToShow = new List<Achievement>();
	/// <summary>
	/// After Awake or any tab click, exactly one of these three page flags is true.
	/// </summary>
	private bool bRobotPageActive;
	private bool bGameModePageActive;
	private bool bStartPointPageActive;
	public GUIStyle topRightTitleStyle;
	public GUIStyle whiteLabelTextStyle;
	public float lineSpaceForName = 10;
	private string topRightTitle = string.Empty;
	private string startingPointLabel = string.Empty;
	
	public Texture2D RVWBanner;

	private GameObject RobotPreviewObject;
	private GameObject PreviewCameraObject;

	/// <summary>
	/// Static, so the window's open or closed state is shared by every instance and outlives a
	/// reload of this scene.
	/// </summary>
	public static bool bDrawAchievementWindow = false;

	private void LoadAchievements()
	{
		// Keeps only achievements whose passed flag is set, so the window shows earned badges
		// only; an empty result draws an empty grid.
		_AchievementsToShow = Session.current.GetAchievements().Where(ach => ach.passed).ToList();
	}

	public void drawAchievmentWindow()
	{
		// Re-enables GUI so the window's controls respond even if GUI.enabled was left off earlier
		// in the frame.
		GUI.enabled = true;
		
		GUILayout.BeginArea(AchievementsWindowAreaRect,AchievementwindowStyle);

		fullName = Session.current.GetUserFullName ();
		// Only an exactly empty name falls back to Guest; any other value is shown as returned.
		if(fullName == string.Empty)
		{
			fullName = "Guest";			
		}
		GUILayout.Label(fullName +"'s Badges: ",fullNameTextStyle);
		
		if(GUI.Button(PDFButtonRect,"Create PDF",PDFButtonStyle))
		{
			// Relies on a PDFGeneration component on this same game object.
			this.GetComponent<PDFGeneration>().GeneratePDF();
		}

		GUILayout.Space (lineSpaceForName);
		GUILayout.BeginVertical ();	//	Title, L-R area;
		GUILayout.Space (10);		//	Spacing between title and L-R area;
		GUILayout.BeginHorizontal ();	//	L-R area;
		// Lays out five badges per row: a new horizontal group starts whenever a equals 5*row, and
		// row then advances. With seven badges, rows open at a=0 and a=5, so the first row holds
		// badges 0-4 with four diamonds and the second holds 5-6 with one diamond.
		int row = 0;
		for(int a=0 ; a<_AchievementsToShow.Count ; a++)
		{
			if(a==5*row)	
			{
				// At a=0 this closes the group opened just above before the first row; on later
				// rows it ends the previous row, and linespace separates the rows.
				GUILayout.EndHorizontal ();
				if(a!=0) GUILayout.Space (linespace);
				GUILayout.BeginHorizontal ();
			}
			// A fresh style for each badge, so setting its icon as the background leaves the
			// shared BadgeStyle untouched.
			GUIStyle BadgeStyleCopy = new GUIStyle(BadgeStyle);
			BadgeStyleCopy.normal.background = _AchievementsToShow[a].icon.GetImage();
			string text = _AchievementsToShow[a].name.Trim();
			GUILayout.Label(text,BadgeStyleCopy);
			// Diamonds go only between badges: never after the list's last badge, and never after
			// the fifth badge of a row, where a+1 equals 5*row.
			if(a+1<_AchievementsToShow.Count && a+1!=5*row) GUILayout.Label(string.Empty, DiamondStyle);
			if(a==5*row) row++ ;
		}
		GUILayout.EndHorizontal ();
		GUILayout.EndVertical ();

		GUILayout.EndArea ();
	}
	
	void Awake()
	{
		Application.targetFrameRate = 60;

        // Remaps a generic PC platform to the Windows entry, which lets the platform check in
        // Update pass on PC.
        if (PlatformInfo.current.id == TPlatformType.PC) PlatformInfo.current = PlatformInfo.Find(TPlatformType.Windows);
		
		// Opens on the robot tab with the same component states that the robot tab button sets.
		bRobotPageActive = true;
		gameObject.GetComponent<ChooseRobot> ().enabled = true;
		gameObject.GetComponent<ChooseStartingPoint> ().enabled = false;
		gameObject.GetComponent<ChooseGameMode> ().enabled = false;

		// The scene must contain objects named Robot Preview and Preview Camera; Find returns null
		// otherwise, and the GetComponent calls would then throw.
		RobotPreviewObject = GameObject.Find ("Robot Preview");
		RobotPreviewObject.GetComponent<RobotPreview>().enabled = true;

		PreviewCameraObject = GameObject.Find ("Preview Camera");
		PreviewCameraObject.GetComponent<Camera>().enabled = true;
	}

	void Update()
	{
		// After Awake's remap, any platform other than Windows logs an error and requests a quit
		// on every frame.
		if (PlatformInfo.current.id != TPlatformType.Windows) 
		{
			Debug.LogError("Wrong platform");
			Application.Quit();
		}
	}

	void OnGUI()
	{
		// Everything is drawn inside this 800x600 area, so the tab, start, back and badge rects
		// and the achievement window rect are all relative to its top-left corner.
		GUILayout.BeginArea(new Rect(0.0f, 0.0f, 800, 600), backgroundStyle);

		GUI.Label(new Rect(10, 10, 296, 291), RVWBanner,GUIStyle.none);

		// The title follows the first true page flag, checked in robot, table, start-point order.
		if (bRobotPageActive)
			topRightTitle = "CHOOSE ROBOT";
		else if (bGameModePageActive)
			topRightTitle = "CHOOSE TABLE";
		else if (bStartPointPageActive)
			topRightTitle = "CHOOSE START POINT";
		else 
			topRightTitle = string.Empty;
		GUI.Label(new Rect(485, 5 ,300, 200), topRightTitle, topRightTitleStyle);
		
    	GUILayout.BeginArea(chooseRobotButtonRect);
	    // Exactly one of the two buttons is drawn per frame. The plain style is clickable and
	    // switches tabs, while the active style only marks the current tab and does nothing.
	    if (!bRobotPageActive && GUILayout.Button(GUIContent.none, chooseRobotButton))
	    {
			bRobotPageActive = true;
			bGameModePageActive = false;
			bStartPointPageActive = false;
			gameObject.GetComponent<ChooseRobot> ().enabled = true;
			gameObject.GetComponent<ChooseStartingPoint> ().enabled = false;
			gameObject.GetComponent<ChooseGameMode> ().enabled = false;
			
			RobotPreviewObject.GetComponent<RobotPreview>().enabled = true;
			PreviewCameraObject.GetComponent<Camera>().enabled = true;
		 }
		else if (bRobotPageActive && GUILayout.Button(GUIContent.none, chooseRobotButtonActive))
		{
		}
	    // Drawn at the area's origin after the button, so the current robot's name sits on top of
	    // the button.
	    GUI.Label(new Rect(0,0,197,44), RobotInfo.current.name.ToUpper(), whiteLabelTextStyle);	
	    GUILayout.EndArea();

	    GUILayout.BeginArea(chooseGameModeButtonRect);
	    if (!bGameModePageActive && GUILayout.Button(new GUIContent(string.Empty,string.Empty), chooseGameModeButton))
	    {
			bRobotPageActive = false;
			bGameModePageActive = true;
			bStartPointPageActive = false;
			gameObject.GetComponent<ChooseRobot> ().enabled = false;
			gameObject.GetComponent<ChooseStartingPoint> ().enabled = false;
			gameObject.GetComponent<ChooseGameMode> ().enabled = true;

			RobotPreviewObject.GetComponent<RobotPreview>().enabled = false;
			PreviewCameraObject.GetComponent<Camera>().enabled = false;
		}
		else if (bGameModePageActive && GUILayout.Button(new GUIContent(string.Empty,string.Empty), chooseGameModeButtonActive))
		{
		}
	    // Shows the current level's name over the table tab.
	    GUI.Label(new Rect(0,0,197,44), LevelInfo.current.name, whiteLabelTextStyle);	   
	    GUILayout.EndArea();
	
		if (LevelInfo.currentStartingPoint == null)
			startingPointLabel = "O ZONE";
		else 
			startingPointLabel = LevelInfo.currentStartingPoint.desc;  

	    GUILayout.BeginArea(chooseStartPointButtonRect);
	    if (!bStartPointPageActive && GUILayout.Button(new GUIContent(string.Empty,string.Empty), chooseStartPointButton))
	    {
			bRobotPageActive = false;
			bGameModePageActive = false;
			bStartPointPageActive = true;
			gameObject.GetComponent<ChooseRobot> ().enabled = false;
			gameObject.GetComponent<ChooseStartingPoint> ().enabled = true;
			gameObject.GetComponent<ChooseGameMode> ().enabled = false;

			RobotPreviewObject.GetComponent<RobotPreview>().enabled = false;
			PreviewCameraObject.GetComponent<Camera>().enabled = false;
		}
		else if (bStartPointPageActive && GUILayout.Button(new GUIContent(string.Empty,string.Empty), chooseStartPointButtonActive))
		{
		}
	    GUI.Label(new Rect(0,0,197,44), startingPointLabel, whiteLabelTextStyle);	       
	    GUILayout.EndArea();
		
		// Starts the currently selected level by loading its scene.
		GUILayout.BeginArea(chooseStartButtonRect);
		if (GUILayout.Button(new GUIContent(string.Empty,string.Empty), startButton))
		{
			LevelInfo.current.scene.Load();
		}
		GUILayout.EndArea();
		
		GUILayout.BeginArea(backButtonRect);
		if (GUILayout.Button(new GUIContent(string.Empty,string.Empty), backButton))
		{
			// Goes back by loading the scene at build index 0.
			Application.LoadLevel(0);
		}
		GUILayout.EndArea();
		
		//	Badge button
		GUILayout.BeginArea(badgeButtonRect);
		if (GUILayout.Button(new GUIContent(string.Empty,string.Empty),badgeButton))
		{
			// Achievements are reloaded on every click, whether the window is opening or closing,
			// before the flag flips.
			LoadAchievements();
			bDrawAchievementWindow = !bDrawAchievementWindow;
		}
		GUILayout.EndArea();
		
		if(bDrawAchievementWindow)
		{
			// Called before the outer area closes, so AchievementsWindowAreaRect is relative to
			// that area too.
			drawAchievmentWindow();
		}

   		GUILayout.EndArea();
	}
}
