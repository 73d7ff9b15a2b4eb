using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// ChallengeManager is required because the exit button and the end of the mastery movie both call
/// its ExitToMenu.
/// </summary>
[RequireComponent(typeof(ChallengeManager))]
public class BadgeNotifier : MonoBehaviour
{
	private const float slideSpeed = 200f;
	private const float motivationDuration = 4f;
	private const float progressDuration = 3f;

	public GUIStyle motivationWindowStyle, progressWindowStyle, textStyle, continueButtonStyle;
	public GUIStyle exitButtonStyle;

	private ChallengeManager challengemanager;
	private Achievement motivation_achievement = null;
	private Achievement progress_achievement = null;
	private Achievement mastery_achievement = null;
	private MovieTexture movie;

	private float startOpenTime;
	private float startCloseTime;
	private float popupPosition;

	void Start() {
		challengemanager = GetComponent<ChallengeManager>();

		// With both times at negative infinity, currentPopupPosition evaluates to fully closed
		// (-fixedHeight), so no popup is visible before the first badge.
		startOpenTime = Single.NegativeInfinity;
		startCloseTime = Single.NegativeInfinity;

		// Every earned achievement reaches EnqueueAchievement; OnDestroy removes the handler
		// again.
		Session.current.AchievementEarned += EnqueueAchievement;
	}

	void OnDestroy() {
		Session.current.AchievementEarned -= EnqueueAchievement;
	}

	// smooth sliding animation & animation restart logic
	float currentPopupPosition() {
		// Before startCloseTime the factor is negative and Lerp clamps it, so close stays 0;
		// afterwards the window slides up at slideSpeed. With fixedHeight 100 and slideSpeed 200,
		// closing takes 0.5 s.
		var close = Mathf.Lerp(0, -motivationWindowStyle.fixedHeight, (Time.time - startCloseTime) * slideSpeed / motivationWindowStyle.fixedHeight);
		// Moves from the captured popupPosition toward the moving close target at about slideSpeed
		// pixels per second, so a restart continues from wherever the popup was.
		return Mathf.Lerp(popupPosition, close, (Time.time - startOpenTime) * slideSpeed / Mathf.Abs(close - popupPosition));
	}

	public bool HasProgressBadge() {
		return progress_achievement != null;
	}

	public bool HasMotivationBadge() {
		return motivation_achievement != null;
	}

	void OnGUI() {
		if (!CS2N.showBadges)
			return;

		if (motivation_achievement != null) {
			GUI.BeginGroup(new Rect((Screen.width - motivationWindowStyle.fixedWidth)/2f, currentPopupPosition(),
					motivationWindowStyle.fixedWidth, motivationWindowStyle.fixedHeight),
				motivationWindowStyle);

			var achievements = LevelInfo.current.achievements.DeRef().Where(ach => ach.GetLevel() == Achievement.Level.Motivation);
			// determine how many motivation badges to show before displaying
			// we only need to show the current and the three before it (4 total)
			int count = achievements.Count();
			// Example: 6 motivation badges and ordinal 5 gives Skip(2).Take(4). Ordinal 6 or more
			// gives Skip(ordinal-4), which here is the last 4.
			if (count > 4) {
				if (motivation_achievement.GetOrdinal() >= 4) {
					// if there isn't enough room left to show all 4, cap the number we show
					if (motivation_achievement.GetOrdinal() < count) {
						achievements = achievements.Skip(motivation_achievement.GetOrdinal()-4+1).Take(4);
					} else {
						achievements = achievements.Skip(motivation_achievement.GetOrdinal()-4);
					}
				}
				// The icon row is centred for at most 4 slots.
				count = 4;
			}

			int i = 0;
			foreach (var ach in achievements) {
				if (ach.passed) {
					// Each slot is 80 wide and holds a 70-wide icon. With fixedWidth 400 and count
					// 4 the icons start at x = 40, 120, 200 and 280. Badges not yet passed still
					// advance i, so they leave gaps.
					Rect ach_rect = new Rect((motivationWindowStyle.fixedWidth - 80*count)/2 + 80*i, 50, 70, 70);
					GUI.Label(ach_rect, new GUIContent(ach.icon.GetImage(), ach.slug), GUIStyle.none);
				}
				i++;
			}

			string name = motivation_achievement.name;
			// show the name of the tooltip if it exists
			if (GUI.tooltip.StartsWith("RVW-")) {
				name = Session.current.GetAchievementInfo(GUI.tooltip).name;
			}

		    Vector2 size = textStyle.CalcSize(new GUIContent(name));

			// The name sits below the window frame, pushed down by overflow.bottom.
			GUI.Label(new Rect((motivationWindowStyle.fixedWidth-size.x)/2.0f,
							   motivationWindowStyle.fixedHeight + motivationWindowStyle.overflow.bottom, size.x, size.y), name, textStyle);

			GUI.EndGroup();
		}

		if (progress_achievement != null) {
			Rect progress_rect = new Rect((Screen.width - progressWindowStyle.fixedWidth)/2f,
			                              (Screen.height - progressWindowStyle.fixedHeight)/2f,
			                              progressWindowStyle.fixedWidth, progressWindowStyle.fixedHeight);
			GUILayout.BeginArea(progress_rect, progressWindowStyle);
			
			GUILayout.Space(37);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(progress_achievement.icon.GetImage(), GUIStyle.none,
			                 GUILayout.Width(230), GUILayout.Height(230));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.Space(8);
			GUILayout.Label(progress_achievement.name, textStyle);

			// While a mastery badge is pending there are no buttons; HideProgress closes this
			// window instead.
			if (mastery_achievement == null) {
				// there's a row of buttons at the bottom
				GUILayout.Space(10);
				
				GUILayout.BeginHorizontal();
				if (GUILayout.Button(new GUIContent(), continueButtonStyle)) {
					progress_achievement = null;
				}
				GUILayout.FlexibleSpace();
				if (GUILayout.Button(new GUIContent(), exitButtonStyle)) {
					challengemanager.ExitToMenu();
				}
				GUILayout.EndHorizontal();
			}
			
			GUILayout.EndArea();
		} else if (mastery_achievement != null) {
			if (movie == null) {
				// This runs only once, while movie is null. With loop off, isPlaying turns false
				// at the end and ExitToMenu is called.
				movie = (MovieTexture)Resources.Load(((ResourceImage)mastery_achievement.icon).src, typeof(MovieTexture));
				movie.loop = false;
				AudioSource cameraAudio = GameObject.Find("Camera").GetComponent<AudioSource>();
				cameraAudio.clip = movie.audioClip;
				movie.Play();
				cameraAudio.Play();
			}

			if (movie.isPlaying) {
				GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), movie,ScaleMode.StretchToFill);
			} else {
				challengemanager.ExitToMenu();
			}
		}
	}

    /**
     * Since we only ever show one achievement at a time, we don't need a queue, It is a completely
     * useless abstraction
     */
    public void EnqueueAchievement(Achievement ach) {
    	// Null badges, and any badge while badges are hidden, are dropped.
    	if (ach == null)
    		return;
    	if (!CS2N.showBadges)
    		return;

		// setting the variable to be something... actually queues up the achievement
		switch (ach.GetLevel()) {
		case Achievement.Level.Motivation:
			motivation_achievement = ach;
			// Capturing the current position lets a badge that arrives mid-slide restart smoothly
			// instead of jumping.
			popupPosition = currentPopupPosition();
			// close then reopen
			startOpenTime = Time.time;
			// The popup stays open for motivationDuration (4 s), then slides out.
			startCloseTime = Time.time + motivationDuration;
			break;
		case Achievement.Level.Progress:
			progress_achievement = ach;
			// if we got both Progress and Mastery at once, close down the Progress window after a while
			if (mastery_achievement != null) {
				// Either arrival order of Progress and Mastery schedules the same timed close.
				Invoke("HideProgress", progressDuration);
			}
			break;
    	case Achievement.Level.Mastery:
    		mastery_achievement = ach;
			((SmallMainGUI)FindObjectOfType(typeof(SmallMainGUI))).enabled = false;
			((SwitchCamera)FindObjectOfType(typeof(SwitchCamera))).enabled = false;
			// if we got both Progress and Mastery at once, close down the Progress window after a while
			if (progress_achievement != null) {
				Invoke("HideProgress", progressDuration);
			}
    		break;
		}
    }

    public void HideProgress() {
    	// Cancels a still-pending scheduled call, so a later progress badge is not cleared early.
    	CancelInvoke("HideProgress");
		progress_achievement = null;	
    }
}
