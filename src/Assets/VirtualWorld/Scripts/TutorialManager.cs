/*
 * Shows a paged tutorial window of textures with a toggle button to open and close it. Awake opens
 * it automatically only outside menus, when the user variable for this start point is unset, the
 * global show flag is on, and no instance has opened it yet; the static hasSeen flag is shared by
 * all instances. Update turns the page index into back/next availability and applies the page
 * texture only after a change.
 */
using System.Linq;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// Shared by every instance, so an automatic opening happens at most once across scene loads.
	/// </summary>
	private static bool hasSeen = false;
	
	private bool show = false;
	public Rect TutorialWindowRect;
	public Rect TutorialWindowAreaRect;
	public Rect TutorialNavigationRect;
	public Rect CloseButtonRect;
	public Rect tButtonRect;
	public GUIStyle TutorialwindowStyle;
	public GUIStyle TutorialwindowAreaStyle;
	public GUIStyle TutorialBtnPrev;
	public GUIStyle TutorialBtnNext;
	public GUIStyle TutorialBtnPrev_Disabled;
	public GUIStyle TutorialBtnNext_Disabled;
	public GUIStyle CloseButton;
	public GUIStyle tButtonStyle;
	public GUIStyle tButtonStyleActive;
	public int tutorialIndex = 0;
	public Texture2D[] tutorials;
	private bool pageChanged = true;
	private bool disableNext = false;
	private bool disableBack = true;
	public float fixedNavSpace;
	public bool inMenu = false;
	public bool isActive = false;

	private void Awake()
	{
		if (!inMenu)
		{
			if (Session.current.GetUserVariable("SeenTutorial " + GetNameForStartpoint()) == null)
			{
				if (!VirtualWorldGlobalVars._ShowTutorial)
				{
					show = false;
				}
				else if (hasSeen)
				{
					show = false;
				}
				else
				{
					show = true;
					hasSeen = true;
				}
			}
		}
		else
		{
			show = false;
		}
	}

	private void OnGUI()
	{
		GUILayout.BeginArea(tButtonRect);
		if (!show)
		{
			if (GUILayout.Button(GUIContent.none, tButtonStyle))
			{
				show = true;
				// isActive mirrors show for other code; both are set together by the toggle and
				// the close button.
				isActive = true;
			}
		}
		else
		{
			if (GUILayout.Button(GUIContent.none, tButtonStyleActive))
			{
				show = false;
				isActive = false;
			}
		}
		GUILayout.EndArea();
		
		if(show == true)
		{
			GUI.depth = 0;
			GUI.Window(109, TutorialWindowRect, this.DrawTutorialWindow, string.Empty, TutorialwindowStyle);
		}
	}

	void Update()
	{
		// The first page disables Back and the last disables Next. The first-page check runs
		// first, so with a single page Next stays enabled.
		if (tutorialIndex == 0)
		{
			disableBack = true;
			disableNext = false;
		}
		else if (tutorialIndex == tutorials.Count() - 1)
		{
			disableNext = true;
			disableBack = false;
		}
		else
		{
			disableNext = false;
			disableBack = false;
		}

		// The page texture is written into the shared area style only when the index changes, not
		// every frame.
		if (pageChanged)
		{
			TutorialwindowAreaStyle.normal.background = tutorials[tutorialIndex];
			pageChanged = false;
		}
	}
	
	private void DrawTutorialWindow(int windowID)
	{
		GUILayout.BeginArea(TutorialWindowAreaRect, TutorialwindowAreaStyle);
			
		GUILayout.BeginArea(CloseButtonRect);
		if (GUILayout.Button(GUIContent.none, CloseButton))
		{
			isActive = false;
			show = false;
		}
		GUILayout.EndArea();
				
		GUILayout.BeginArea(TutorialNavigationRect);

		GUILayout.BeginHorizontal();

		if (!disableBack)
		{
			if (GUILayout.Button(GUIContent.none, TutorialBtnPrev))
			{
				tutorialIndex--;
				pageChanged = true;
			}
		}
		else
		{
			// The disabled buttons are still drawn to keep the navigation layout, but clicking
			// them does nothing.
			if (GUILayout.Button(GUIContent.none, TutorialBtnPrev_Disabled))
			{
			}
		}

		if (!disableNext)
		{
			if (GUILayout.Button(GUIContent.none, TutorialBtnNext))
			{
				tutorialIndex++;
				pageChanged = true;
			}
		}
		else
		{
			if (GUILayout.Button(GUIContent.none, TutorialBtnNext_Disabled))
			{
			}
		}
		
		
		GUILayout.EndHorizontal();
		GUILayout.EndArea();

		GUILayout.EndArea();
	}

	
	/// <summary>
	/// Builds the per-start-point part of the user variable key that Awake checks.
	/// </summary>
	string GetNameForStartpoint()
	{
		return "Tutorial-" + LevelInfo.currentStartingPoint.name;
	}

}
