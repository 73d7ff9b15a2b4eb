/*
 * Runs one timed Highrise match. Each frame, Update works out the time left from the
 * ChallengeManager timer minus touch penalties, and it recomputes the score from the balls in the
 * scoring zone, weighted by per-base bonuses. When time runs out, Update freezes the score and,
 * outside autonomous mode, asks the CS2N session for the competition high score. OnGUI draws the
 * score and timer, the end-of-match window and the robot-switch window built by doSwitchWnd. Flags
 * such as gameEnded, showEndButtons, showSubmitLink and submitMessage carry results from Update
 * and the asynchronous callbacks into OnGUI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HighriseGame : MonoBehaviour {
	private const float matchDuration = 60f;

	public Goal scoringZone;
	public PostGoal redBase;
	public PostGoal greenBase;
	public PostGoal blueBase;

	public int score = 0;

	public string checkpointSlug;

	private bool isAuton = false;

	private bool gameEnded = false;
	/// <summary>
	/// Seconds left, already reduced by touchPenalty, so it can go below zero when penalties exceed
	/// the time remaining.
	/// </summary>
	private float matchTime = 0;
	/// <summary>
	/// Set by the continue button; it hides the end window and stops the per-frame pause of a real
	/// robot's program.
	/// </summary>
	private bool matchEndOverride = false;

	/// <summary>
	/// Makes the autonomous checkpoint fire at most once per match.
	/// </summary>
	private bool rewardCheckpoint = false;

	// Start
	private ChallengeManager cm;

	// Score
	public Vector2 scorePosition;
	public Texture2D background;
	public Rect scoreRect;
	public GUIStyle scoreStyle;
	public Rect timerRect;
	public GUIStyle timerStyle;

	// End Game
	public GUIStyle matchCompletedWindowStyle;
	public GUIStyle matchCompletedTextStyle;
	public GUIStyle continueButtonStyle;
	public GUIStyle exitButtonStyle;

	// Switch Rbt
	private bool switchWndShowing=false;
	public Rect switchBtnRect;
	public GUIStyle switchBtnStyle;
	public Texture2D switchBtnTooltip;
	public Rect switchWndRect;
	public GUIStyle switchWndStyle;
	public GUIStyle chooseRobotTextStyle;

	public Rect robotsRect;
	public GUIStyle robotButtonSyle;

	public Rect fieldRect;
	public GUIStyle fieldStyle;
	public Rect[] SPRects;
	public GUIStyle blueSPButtonStyle;

	public Rect switchErrorLabelRect;

	public Rect warningLabelRect;
	public GUIStyle warningLabelStyle;

	public Rect switchButtonRect;
	public GUIStyle switchButtonStyle;
	public Rect cancelButtonRect;
	public GUIStyle cancelButtonStyle;

	public GUIStyle blackLine;
	public Rect blackLineRect;

    public RobotPreview robotPreview;
	public Transform previewCam;
	public GUITexture robotSwitchBG;

	public GUIStyle closeButton;
	public Rect closeButtonRect;

	public Texture2D noJoysticksImage;

	// Touch Penalities
	private float touchPenalty = 0;
	public Collider[] baseTiles;

	public Transform robot;

	/// <summary>
	/// Copied from score on every frame that still has time left, so it holds the last live score,
	/// and that value is what gets submitted.
	/// </summary>
	private float submitScore = 0;
	private string submitMessage;
	private bool showEndButtons=false;
	private bool showSubmitLink=false;
	public GUIStyle submitScoreButton;
	public GUIStyle submitScoreMessageStyle;

	private string selectedRobot;
	private string selectedStartPoint;
	private bool joysticksDenied = false;

	private List<Rigidbody> spawnPayload = new List<Rigidbody>();

	private string cs2nCompetitionID = "vex-highrise-skills-2014-15";

	private void Awake() {
		matchEndOverride = false;
		gameEnded = false;
		rewardCheckpoint = false;
		joysticksDenied = false;

		cm = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));

		// Only the level named "PROGRAMMING SKILLS" counts as autonomous; it turns on the joystick
		// block, the colour doubling and the checkpoint, and it turns off score submission.
		isAuton = LevelInfo.current.name == "PROGRAMMING SKILLS";

		robotPreview.enabled = false;
		previewCam.active = false;
		robotSwitchBG.active = false;

		// Subscribing and also calling directly covers a robot that is already loaded as well as
		// one loaded later.
		cm.RobotLoaded+=OnRobotLoaded;
		if(cm.currentRobot){
			OnRobotLoaded(cm.currentRobot.transform);
		}

		selectedRobot = RobotInfo.current.name;
		selectedStartPoint = LevelInfo.currentStartingPoint.name;

		submitScore = 0;
    }
	
	void OnRobotLoaded(Transform robot){
		this.robot = robot;
	}

	private void Update() {
		// In autonomous mode any connected joystick sets joysticksDenied, which shows
		// noJoysticksImage, and it pauses the program unless the emulator runs the virtual robot.
		if (isAuton && Input.GetJoystickNames().Length>0) {
			joysticksDenied = true;
			if (BinderData.EmulatorState!=TEmulatorState.StateVirtualRobot)
				RobotCControl.PauseProgram();
		} else {
			joysticksDenied = false;
		}

		// Example: timer at 45 s with one penalty gives max(0, 60 - 45) - 10 = 5 s left.
		matchTime = Mathf.Max (0, matchDuration - cm.getTimer ()) - touchPenalty;

		// Scoring
		int redBonus = redBase.OwnedBalls.Count() + 1;
		int greenBonus = greenBase.OwnedBalls.Count() + 1;
		int blueBonus = blueBase.OwnedBalls.Count() + 1;

		if(isAuton){
			// All is true on an empty base, so a base with no balls still doubles its bonus.
			if(redBase.AllBalls.All(b=>b.color == Block.Color.Red)){
				redBonus *= 2;
			}
			
			if(greenBase.AllBalls.All(b=>b.color == Block.Color.Green)){
				greenBonus *= 2;
			}
			
			if(blueBase.AllBalls.All(b=>b.color == Block.Color.Blue)){
				blueBonus *= 2;
			}
		
			// This compares the score from the previous frame, because score is recomputed below.
			if(!rewardCheckpoint && score>=12){
				rewardCheckpoint = true;
				((ChallengeManager)FindObjectOfType(typeof(ChallengeManager))).Checkpoint(checkpointSlug);
			}
		}

		// Once the match has ended the score stays frozen, even if balls move.
		if (!gameEnded) {
			score = redBonus * scoringZone.AllBalls.Count (b => b.color == Block.Color.Red) +
					greenBonus * scoringZone.AllBalls.Count (b => b.color == Block.Color.Green) +
					blueBonus * scoringZone.AllBalls.Count (b => b.color == Block.Color.Blue);
		}

		// Match Timing
		if (matchTime < 0.01f) {
			// From here on the match is over; a real robot is paused on every frame until continue
			// is pressed.
			if(!matchEndOverride  && RobotCControl.state == TEmulatorState.StateRealRobot)
				RobotCControl.PauseProgram();

			// The high-score request is sent once, because gameEnded is set right after;
			// autonomous runs skip submission.
			if(!gameEnded && !isAuton) {
				Debug.Log(Session.current is CS2N);
				if (Session.current is CS2N) {
					if (!joysticksDenied) {
						submitMessage = "Please wait...";
						showEndButtons = false;
						((CS2N)Session.current).GetCompetitionScore(cs2nCompetitionID, delegate(float? highScore) {
							showEndButtons = true;
							// The submit link appears when no high score exists or when this score
							// reaches it, within a 0.0001 tolerance.
							if (highScore == null || this.submitScore > highScore.Value - 0.0001) {
								showSubmitLink = true;
								submitMessage = "SUBMIT SCORE";
							} else {
								submitMessage = "High score is " + Mathf.FloorToInt(highScore.Value);
							}
						}, delegate(string error) {
							Debug.Log("error");
							showEndButtons = true;
							submitMessage = error;
						});
					} else {
						submitMessage = string.Empty;
						showEndButtons = true;
					}
				} else {
					submitMessage = "Login to submit.";
					showEndButtons = true;
				}
			}
			gameEnded = true;
		} else {
			submitScore = score;
		}

		if (switchWndShowing && !robotPreview.enabled) {
			robotPreview.enabled=true;
			previewCam.active=true;
			robotSwitchBG.active=true;
		}else if(!switchWndShowing && robotPreview.enabled){
			robotPreview.enabled=false;
			previewCam.active=false;
			robotSwitchBG.active=false;
		}
	}

	private void OnGUI () {
		GUI.BeginGroup (new Rect (scorePosition.x, scorePosition.y, background.width, background.height), background);

			GUI.Label (scoreRect, score.ToString (), scoreStyle);
			// +2f frames for grace period to calculation
			float time=matchTime + (2f*Time.deltaTime);
			// Example: time 60.03 shows 1:00 and time 42.7 shows 0:42; negative values are clamped
			// to 0:00.
			int minutes = Mathf.FloorToInt(time / matchDuration), 
				seconds = Mathf.FloorToInt(time % matchDuration);
			minutes = minutes < 0 ? 0 : minutes;
			seconds = seconds < 0 ? 0 : seconds;
			GUI.Label(timerRect, string.Format("{0}:{1:D2}", minutes, seconds), timerStyle);

		GUI.EndGroup ();

		// The end window stays up each frame until continue sets matchEndOverride.
		if (gameEnded && !this.matchEndOverride) {
			Rect outsideWindowRect = new Rect((Screen.width - matchCompletedWindowStyle.fixedWidth) / 2,
                                              (Screen.height - matchCompletedWindowStyle.fixedHeight) / 2,
			                                  matchCompletedWindowStyle.fixedWidth,
			                                  matchCompletedWindowStyle.fixedHeight);
			GUILayout.BeginArea(outsideWindowRect, matchCompletedWindowStyle);
            GUILayout.Label("You scored " + System.Math.Round((double)score, 2) + " points", matchCompletedTextStyle);

			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				if (GUILayout.Button(GUIContent.none, continueButtonStyle)) {
					matchEndOverride = true;
                }
				GUILayout.FlexibleSpace();
				if (GUILayout.Button(GUIContent.none,exitButtonStyle)) {
					cm.ExitToMenu ();
                }
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();

			if(!isAuton){
					if(showSubmitLink){
						GUILayout.BeginHorizontal();
						// Submits submitScore; if the server's high score does not exceed it, the
						// submission page opens, otherwise the current high score is shown.
						if(GUILayout.Button(GUIContent.none,submitScoreButton)){
							showSubmitLink = false;
							submitMessage = "Submitting score...";
							showEndButtons = false;
							((CS2N)Session.current).SendCompetitionScore(cs2nCompetitionID, submitScore, delegate(float highScore) {
								showEndButtons = true;
								if (submitScore >= highScore - 0.0001) {
									submitMessage = string.Empty;
									((CS2N)Session.current).OpenCompetitionSubmissionPage(cs2nCompetitionID);
								} else {
									submitMessage = "High score is " + Mathf.FloorToInt(highScore);
								}
							}, delegate(string error) {
								showEndButtons = true;
								submitMessage = error;
							});
						}
						GUILayout.EndHorizontal();
					}else{
						GUILayout.Label(submitMessage, submitScoreMessageStyle);
					}
			}

			GUILayout.EndArea ();
		}

		// The toggle is drawn even after the match, but the window opens only while the match is
		// running.
		switchWndShowing=GUI.Toggle(switchBtnRect,switchWndShowing,new GUIContent(string.Empty, "ttSwitchRobot"),switchBtnStyle);
		if(switchWndShowing && !gameEnded){
            GUI.Window(GUIUtility.GetControlID(FocusType.Passive), this.switchWndRect, doSwitchWnd, GUIContent.none, this.switchWndStyle);
		}
		if ((joysticksDenied || Input.GetJoystickNames().Length>0) && isAuton) {
			GUI.Box(new Rect((Screen.width-noJoysticksImage.width)/2, (Screen.height-noJoysticksImage.height)/2, noJoysticksImage.width, noJoysticksImage.height), noJoysticksImage,GUIStyle.none);
		}
	}

	/// <summary>
	/// Window callback. The chosen start point is kept in selectedStartPoint and applied only by
	/// SWITCH, while a robot toggle also sets RobotInfo.current at once.
	/// </summary>
	private void doSwitchWnd (int id) {
		GUILayout.Label("CHOOSE YOUR ROBOT", this.chooseRobotTextStyle);
		
		GUILayout.BeginArea(this.robotsRect);
		foreach(RobotInfo r in RobotInfo.List) {
			// "Clawbot IQ" is never offered.
			if(r.name != "Clawbot IQ" && GUILayout.Toggle(selectedRobot == r.name, r.name.ToUpper(), this.robotButtonSyle)) {
				selectedRobot = r.name;
				RobotInfo.current = r;
			}
		}
		GUILayout.EndArea();
		
		GUI.BeginGroup(this.fieldRect, "CHOOSE A STARTING POINT", this.fieldStyle);
		int i=0;
		// SPRects is indexed in step with startpoints, so it needs at least as many entries.
		foreach (LevelInfo.StartingPoint p in LevelInfo.current.startpoints) {
			if (GUI.Toggle(this.SPRects[i], selectedStartPoint == p.name, GUIContent.none, this.blueSPButtonStyle))
				selectedStartPoint = p.name;
			i++;
		}
		GUI.EndGroup();

		// The robot counts as in place if it lies inside the sp1 or sp2 collider bounds; otherwise
		// switching costs 10 seconds.
		bool sameLocation = GameObject.Find("sp1").collider.bounds.Contains(robot.position);
		if(!sameLocation){ sameLocation = GameObject.Find("sp2").collider.bounds.Contains(robot.position); }
		if(!sameLocation){ GUI.Label(warningLabelRect, "A 10 second touch penalty will be given for moving the robot.", warningLabelStyle); }
		GUILayout.BeginArea (this.blackLineRect);
		GUILayout.Box(new GUIContent(),this.blackLine, 
		              GUILayout.Width(1), 
		              GUILayout.ExpandHeight(true));
		GUILayout.EndArea();
		GUILayout.BeginArea(this.closeButtonRect);
		if (GUILayout.Button(GUIContent.none, this.closeButton))
			this.switchWndShowing = false;
		GUILayout.EndArea();

		if (GUI.Button(this.cancelButtonRect, "CANCEL", this.cancelButtonStyle))
			this.switchWndShowing = false;


		if(GUI.Button(this.switchButtonRect, "SWITCH", this.switchButtonStyle)) {
			if(!sameLocation){ touchPenalty += 10; }
			RobotInfo.current = RobotInfo.List.Lookup(selectedRobot);
			LevelInfo.currentStartingPoint = LevelInfo.current.startpoints.Lookup(selectedStartPoint);
			if (sameLocation) {
				// When the robot is in place, the objects held by its IHoldObject components are
				// laid out in a row along +z, centred on the base tile under the robot. Example:
				// two items 1 deep, centre c: start = c - 1, the first item goes to c - 0.5, the
				// second to c + 0.5.
				var items = robot.FindComponentsInDescendents<IHoldObject>().ToList();
				spawnPayload = items.SelectMany(g => g.Held).ToList();

				// FindIndex returns -1 when no tile contains the robot; in that case the row
				// centres on the robot's position.
				int index=Array.FindIndex(baseTiles, t=>t.bounds.Contains(robot.position));
				Vector3 start=(index<0?robot.position:baseTiles[index].bounds.center)-Vector3.forward*spawnPayload.Sum(p=>p.collider.bounds.size.z)/2,
						itemOffset;
				foreach(Rigidbody p in spawnPayload){
					itemOffset=Vector3.forward*p.collider.bounds.extents.z;
					start+=itemOffset;
					RaycastHit h;
					// The ray is cast from 5 units above the slot; the item is placed its
					// half-height plus 0.01 above the hit so it rests on the surface.
					if(Physics.Raycast(start+Vector3.up*5f,Vector3.down,out h))
						p.transform.position=h.point+Vector3.up*(0.01f+p.collider.bounds.extents.y);
					else
						p.transform.position=start+Vector3.up*p.collider.bounds.extents.y;
					start+=itemOffset;
				}
				spawnPayload.Clear();
			}
			// Runs after the payload is placed, whether or not the robot was in place.
			cm.ResetRobotToStart();
            switchWndShowing=false;
		}
	}
}
