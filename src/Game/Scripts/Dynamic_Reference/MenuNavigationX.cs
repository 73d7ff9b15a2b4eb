/*
 * Drives a tabbed main menu with robot, training, highrise and beltway modes, plus badge and
 * settings windows, all drawn with immediate-mode GUI. OnGUI only flips static mode flags and
 * window flags; Update then turns the matching menu components and the robot preview on or off to
 * follow those flags each frame. The mode flags and the last played level are static, so reloading
 * this scene restores the last tab and level. While a window is open or the tutorial is active,
 * the toolbar is drawn disabled. Each window's close button clears its own flag and buttonSwitch,
 * which unlocks the toolbar again.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class MenuNavigationX : MonoBehaviour
{
	private ChooseRobotX chooseRobotScript;
	private TrainingMenuX trainingMenuScript;
	private HighriseMenuX highriseMenuSctipt;
	private BeltwayMenuX beltwayMenuSctipt;
	private TutorialManager tutorialManager;
	/// <summary>
	/// Set by the play button and read in Start, so the level chosen before playing is selected
	/// again when this menu loads.
	/// </summary>
	private static LevelInfo lastLevel;
	
	/// <summary>
	/// Indexed 0 to 3 by the robot, training, highrise and beltway tabs, so it needs at least four
	/// textures.
	/// </summary>
	public List<Texture> backgrounds = new List<Texture>();
	
	public Rect top;
	public Rect t_LeftButtons;
	public Rect t_RightButtons;
	public Rect t_ModeButtons;
	public Rect t_currentRobotTitle;
	public Rect b_playButton;
	
	public GUIStyle backButton;
	public GUIStyle badgeButton, badgeButtonActive;
	public GUIStyle settingButton, settingButtonActive;
	public GUIStyle playButton;
	public GUIStyle webButton;
	
	public GUIStyle chooseRobotButton, choosRobotButtonActive;
	public GUIStyle trainingButton, trainingButtonActive;
	public GUIStyle highriseButton, highriseButtonActive;
	public GUIStyle beltwayButton, beltwayButtonActive;
	public GUIStyle currentRobotTitle;
	
	GUITexture background;
	public float buttonSpace;
  	public string URL = "http://product-site.example/iq/";
  	
	private bool bBadge;
  	private bool bSettings;
  	
	public Rect AchievementsWindowAreaRect;
	public GUIStyle AchievementwindowStyle,BadgeStyle,DiamondStyle;
	public int linespace;
	public GUIStyle closeButton;
	public Rect closeButtonRect,PDFButtonRect;
	public GUIStyle PDFButtonStyle;
	public GUIStyle fullNameTextStyle;
	string fullName;
	public Rect SettingsWindowAreaRect;
	public Rect closeButton2Rect;
	public Rect settingContentRect;
	public GUIStyle settingsTitle;
	public GUIStyle settingDescript;
	public GUIStyle checkboxStyle4Options,lblStyle4Options;
	public GUIStyle BtnStyle4;
	public GUIStyle BtnStyle5;
	/// <summary>
	/// Whether the list of quality choices is open in the settings window.
	/// </summary>
	private bool showQualitySettings;
	
	private List<Achievement> _AchievementsToShow = new List<Achievement>();
	public float lineSpaceForName = 10;
	
	/// <summary>
	/// True while the badge or settings window is open; OnGUI draws the toolbar disabled while it
	/// is set.
	/// </summary>
	private bool buttonSwitch = false;
	
	private RobotPreview RobotPreview;
	private Camera PreviewCamera;
	
	/// <summary>
	/// Static mode flags that keep their values across scene loads; every tab click leaves exactly
	/// one of them true, and robot is the default.
	/// </summary>
	private static bool bRobot = true;
	private static bool bTraining = false;
	private static bool bHighrise = false;
	private static bool bBeltway = false;

	void Awake()
	{
		Application.targetFrameRate = 60;
		background = gameObject.GetComponent<GUITexture>();
		background.texture = backgrounds[0];
		chooseRobotScript = gameObject.GetComponent<ChooseRobotX>();
		trainingMenuScript = gameObject.GetComponent<TrainingMenuX>();
		highriseMenuSctipt = gameObject.GetComponent<HighriseMenuX>();
		beltwayMenuSctipt = gameObject.GetComponent<BeltwayMenuX>();
		tutorialManager = gameObject.GetComponent<TutorialManager>();
		
		// Here the robot page is turned on only if the robot tab is selected; from the first frame
		// on, Update matches every page to its flag.
		if(bRobot) chooseRobotScript.enabled = true;
		
		trainingMenuScript.enabled = false;
		highriseMenuSctipt.enabled = false;
	 	beltwayMenuSctipt.enabled = false;
		tutorialManager.enabled = false;
		
		// Requires scene objects named Preview Camera and Robot Preview.
		PreviewCamera = GameObject.Find("Preview Camera").GetComponent<Camera>();
		RobotPreview = GameObject.Find("Robot Preview").GetComponent<RobotPreview>();
	}
	void Start()
	{
		// Runs after all Awake calls. If nothing has been played yet in this run, it falls back to
		// the product's first level, or to null if the product has none.
		if (lastLevel != null)
			LevelInfo.current = lastLevel;
		else 
			LevelInfo.current = ProductInfo.current.levels.FirstOrDefault();
	}
	
	public void drawSettingsWindow()  
	{
		// Re-enables GUI so the window stays usable while OnGUI has the toolbar disabled.
		GUI.enabled = true;
		
		GUILayout.BeginArea(SettingsWindowAreaRect,AchievementwindowStyle);
		GUILayout.BeginVertical ();
		
		GUILayout.Label("SETTINGS:",settingsTitle);
		
		GUILayout.BeginArea(settingContentRect);
		
		// Writes the tutorial choice straight into the global setting on every frame.
		VirtualWorldGlobalVars._ShowTutorial = GUILayout.Toggle(VirtualWorldGlobalVars._ShowTutorial, "TUTORIALS:",checkboxStyle4Options);
		
		GUILayout.Label("GRAPHICS QUALITY:",lblStyle4Options);
		// Stores the toggle's state and tests it in one step. The toggle is labelled with the
		// current quality name, and while it is on, a one-column grid lists all three names.
		// graphicsQualityLevel indexes qualityNames, so it must stay between 0 and 2; picking
		// MEDIUM stores 1.
		if (showQualitySettings = GUILayout.Toggle(showQualitySettings,qualityNames[Options.graphicsQualityLevel],BtnStyle4))
		{
			Options.graphicsQualityLevel = GUILayout.SelectionGrid (Options.graphicsQualityLevel,qualityNames,1,BtnStyle5);
		}
		
		GUILayout.EndVertical();
		GUILayout.EndArea();
		
		GUILayout.EndArea ();
		
		// Called from OnGUI after every toolbar area has closed, so closeButton2Rect is in screen
		// coordinates, outside the settings window area.
		GUILayout.BeginArea(closeButton2Rect);
		if(GUILayout.Button(new GUIContent(string.Empty,string.Empty),closeButton))
		{
			// Clearing both flags closes the window and re-enables the toolbar from the next OnGUI
			// call.
			bSettings = false;
			buttonSwitch = false;
		}		
		GUILayout.EndArea ();
	}
	
	/// <summary>
	/// The order matches quality levels 0, 1 and 2, which are used as indices.
	/// </summary>
	static readonly string[] qualityNames = new string[] { "LOW (FASTER)", "MEDIUM", "HIGH (SLOWER)"};
	
	private void LoadAchievements()
	{
		_AchievementsToShow = Session.current.GetAchievements().Where(ach => ach.passed).ToList();
	}
	
	public void drawAchievmentWindow()
	{
		GUI.enabled = true;
		
		GUILayout.BeginArea(AchievementsWindowAreaRect,AchievementwindowStyle);

		fullName = Session.current.GetUserFullName ();
		if(fullName == string.Empty)
		{
			fullName = "Guest";			
		}
		GUILayout.Label(fullName +"'s Badges: ",fullNameTextStyle);
		
		if(GUI.Button(PDFButtonRect,"Create PDF",PDFButtonStyle))
		{
			this.GetComponent<PDFGeneration>().GeneratePDF();
		}

		GUILayout.Space (lineSpaceForName);
		GUILayout.BeginVertical ();	//	Title, L-R area;
		GUILayout.Space (10);		//	Spacing between title and L-R area;
		GUILayout.BeginHorizontal ();	//	L-R area;
		int row = 0;
		// Five badges per row: a new row starts when a equals 5*row, and row then advances.
		// Diamonds go between badges, but never after the list's last badge or a row's fifth.
		// Twelve badges give rows of 5, 5 and 2.
		for(int a=0 ; a<_AchievementsToShow.Count ; a++)
		{
			if(a==5*row)	
			{
				GUILayout.EndHorizontal ();
				if(a!=0) GUILayout.Space (linespace);
				GUILayout.BeginHorizontal ();
			}
			// A copy for each badge, so setting its icon leaves the shared BadgeStyle untouched.
			GUIStyle BadgeStyleCopy = new GUIStyle(BadgeStyle);
			BadgeStyleCopy.normal.background = _AchievementsToShow[a].icon.GetImage();
			string text = _AchievementsToShow[a].name.Trim();
			GUILayout.Label(text,BadgeStyleCopy);
			if(a+1<_AchievementsToShow.Count && a+1!=5*row) GUILayout.Label(string.Empty, DiamondStyle);
			if(a==5*row) row++ ;
		}
		GUILayout.EndHorizontal ();
		GUILayout.EndVertical ();

		GUILayout.EndArea ();
		
		// Closing clears the badge flag and buttonSwitch, so the toolbar responds again from the
		// next frame.
		GUILayout.BeginArea(closeButtonRect);
		if(GUILayout.Button(new GUIContent(string.Empty,string.Empty),closeButton))
		{
			bBadge = false;
			buttonSwitch = false;
		}		
		GUILayout.EndArea ();
	}

	void Update() 
	{
		// The robot page and its preview run only on the robot tab with no window open, so the
		// preview is hidden while the badge or settings window shows.
		if(bRobot && !bBadge && !bSettings)
		{
			// Each write is guarded, so a component's enabled state changes only when it differs
			// from what the flags require.
			if(!chooseRobotScript.enabled) chooseRobotScript.enabled = true;
			
			//	Enable RobotPreview
			if(!RobotPreview.enabled || !PreviewCamera.enabled)
			{
				RobotPreview.enabled = true;
				PreviewCamera.enabled = true;
			}
		} else
		{
			if(chooseRobotScript.enabled) chooseRobotScript.enabled = false;
			
			//	Disable RobotPreview
			if (RobotPreview.enabled || PreviewCamera.enabled)
			{
				RobotPreview.enabled = false;
				PreviewCamera.enabled = false;
			} 
		}

		if(bTraining)
		{
			if(!trainingMenuScript.enabled) trainingMenuScript.enabled = true;
		} else
		{
			if(trainingMenuScript.enabled) trainingMenuScript.enabled = false;
		}
		
		if(bHighrise)
		{
			if(!highriseMenuSctipt.enabled) highriseMenuSctipt.enabled = true;
		} else
		{
			if(highriseMenuSctipt.enabled) highriseMenuSctipt.enabled = false;
		}
		
		if(bBeltway)
		{
			if(!beltwayMenuSctipt.enabled) beltwayMenuSctipt.enabled = true;
		} else
		{
			// Leaving the beltway tab also turns off the tutorial manager, but only on the frame
			// the beltway menu itself is switched off.
			if(beltwayMenuSctipt.enabled) 
			{
				tutorialManager.enabled = false;
				beltwayMenuSctipt.enabled = false;
			}
		}
	}
	void OnGUI()	
	{
		// buttonSwitch is set later in this same call once a window is open, so the toolbar greys
		// out from the following OnGUI call onward.
		if (buttonSwitch || tutorialManager.isActive)
		{
			GUI.enabled = false;
		} else GUI.enabled = true;
		
		GUILayout.BeginArea(top);
		
		//	LEFT
		GUILayout.BeginArea(t_LeftButtons);
		
		if (GUILayout.Button(GUIContent.none, backButton)) 
		{
			Application.LoadLevel(0);
		}
		
		// The badge button only opens the window; while it is open, the active style is drawn with
		// no action, and the window's close button is what closes it.
		if (!bBadge && GUILayout.Button(GUIContent.none,badgeButton))
		{
			LoadAchievements();
			bBadge = true;
		}
		else if (bBadge && GUILayout.Button(GUIContent.none,badgeButtonActive))
		{
			//	no-code;
		}
		GUILayout.EndArea();
		
		//	Mode
		GUILayout.BeginArea(t_ModeButtons);
		
		GUILayout.BeginHorizontal();
		// Each mode button swaps the background, closes both windows, sets its own flag and clears
		// the other three; Update applies the new flags to the components.
		if (!bRobot && GUILayout.Button("ROBOTS", chooseRobotButton)) 
		{
			background.texture = backgrounds[0];
			bBadge = false;
			bSettings = false;
			bRobot = true;
			bTraining = false;
			bHighrise = false;
			bBeltway = false;
		}
		else if (bRobot && GUILayout.Button("ROBOTS", choosRobotButtonActive))
		{
			//	no-code
		}
		// The robot button gets twice the spacing that separates the other mode buttons.
		GUILayout.Space(buttonSpace*2);
		if (!bTraining && GUILayout.Button("TRAINING", trainingButton))
		{
			background.texture = backgrounds[1];
			bBadge = false;
			bSettings = false;
			bRobot = false;
			bTraining = true;
			bHighrise = false;
			bBeltway = false;
		}
		else if (bTraining && GUILayout.Button("TRAINING", trainingButtonActive))
		{
			//	no-code
		}
		GUILayout.Space(buttonSpace);
		if (!bHighrise && GUILayout.Button("HIGHRISE", highriseButton))
		{
			background.texture = backgrounds[2];
			bBadge = false;
			bSettings = false;
			bRobot = false;
			bTraining = false;
			bHighrise = true;
			bBeltway = false;
		}
		else if (bHighrise && GUILayout.Button("HIGHRISE", highriseButtonActive))
		{
			//	no-code
		}
		GUILayout.Space(buttonSpace);
		if (!bBeltway && GUILayout.Button("BELTWAY", beltwayButton))
		{
			background.texture = backgrounds[3];
			bBadge = false;
			bSettings = false;
			bRobot = false;
			bTraining = false;
			bHighrise = false;
			bBeltway = true;
		}
		else if (bBeltway && GUILayout.Button("BELTWAY", beltwayButtonActive))
		{
			//	no-code
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		
		//	RIGHT
		GUILayout.BeginArea(t_RightButtons);
		
		if (!bSettings && GUILayout.Button(GUIContent.none, settingButton))
		{
			bSettings = true;
		}
		else if (bSettings && GUILayout.Button(GUIContent.none, settingButtonActive))
		{
			//	no-code
		}
		if (GUILayout.Button(GUIContent.none, webButton))
		{
			// Opens URL in the system's browser.
			Application.OpenURL(URL);
		}
		GUILayout.EndArea();
		
		GUILayout.BeginArea(t_currentRobotTitle);
		GUILayout.Label(RobotInfo.current.name.ToUpper(), currentRobotTitle);
		GUILayout.EndArea();
		
		GUILayout.EndArea();
		// The play area begins after the top area has closed, so b_playButton is in screen
		// coordinates.
		GUILayout.BeginArea(b_playButton);
		//	play-button
		if (GUILayout.Button(GUIContent.none, playButton))
		{
			// Remembered before loading, so Start restores this level when the menu scene loads
			// again.
			lastLevel = LevelInfo.current;
			LevelInfo.current.scene.Load();
		}
		GUILayout.EndArea();
		
		//	Env;
		if (bBadge)
		{
			// Set on every frame a window is open, so the toolbar stays disabled until that
			// window's close button clears it.
			buttonSwitch = true;
			drawAchievmentWindow();
		}
		
		if (bSettings)
		{
			buttonSwitch = true;
			drawSettingsWindow();	
		}
	}
}
