/*
 * Runs a timed ball-scoring match: it tracks the match clock, computes a colour-weighted score
 * from three bases and a scoring zone each frame, and ends the match by pausing the robot program
 * and offering score submission when a CS2N session is active. Awake picks the duration and
 * competition ID from the level name and subscribes to the Messenger so belt on/off broadcasts
 * reach OnMessageRecieved. Update owns the clock, belt pause/resume, joystick lockout and the
 * scoring rule. OnGUI draws the HUD and end window, and runs the robot-switch window, which can
 * add a touch penalty and re-place held objects before resetting the robot.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;



public class BeltwayGame : MonoBehaviour
{
	private const float cs2nGameDuration = 120f;
	/// <summary>
	/// Seconds the clock counts down from; Awake overwrites it for the two named levels, and other
	/// levels ignore it because they run unlimited.
	/// </summary>
	public float matchDuration = 120;
	/// <summary>
	/// Identifier passed to every CS2N score query and submission; Awake replaces it to match the
	/// chosen level.
	/// </summary>
	string cs2nCompetitionID = "vex-highrise-2014-15";
	
	
	public Goal scoringZone;
	public PostGoal redBase, greenBase, blueBase;
	
    private int score;
	/// <summary>
	/// Score value sent for submission; Update copies it from score only on frames before the match
	/// ends, so after the end it keeps the last pre-end value.
	/// </summary>
	private float submitScore;
	
    private string submitMessage;
    private bool showEndButtons;
    private bool showSubmitLink;
    /// <summary>
    /// Seconds subtracted from the remaining time, raised by 20 for each robot switch made while
    /// the robot is off both start pads.
    /// </summary>
    private float touchPenalty;
    private bool gameEnded;
    private bool beltOn;
    /// <summary>
    /// Set when the program stopped while the belt was on, so the belt can be turned back on at the
    /// stored speed once the program runs again.
    /// </summary>
    private bool beltReset;
    /// <summary>
    /// Remaining match seconds shown on the HUD; it can go below zero when touchPenalty exceeds the
    /// time left.
    /// </summary>
    private float matchTime;
    /// <summary>
    /// Last belt speed received with Belt_On, replayed when the belt is resumed.
    /// </summary>
    private float tempSpeed;
    private bool unlimited;
    /// <summary>
    /// Set by the Continue button; hides the end window and stops Update from pausing the program
    /// after time runs out.
    /// </summary>
    private bool matchEndOverride;
    private Time amountPaused;
    public Vector2 scorePosition;
    public Texture2D background;
    public Rect scoreRect;
    public GUIStyle scoreStyle;
    public Rect timerRect;
    public GUIStyle timerStyle;
    public GUIStyle matchCompletedWindowStyle;
    public GUIStyle matchCompletedTextStyle;
    public GUIStyle continueButtonStyle;
    public GUIStyle submitScoreButton;
    public GUIStyle submitScoreMessageStyle;
    public GUIStyle exitButtonStyle;
    private float timer;
    private float pausedTime;
    private ChallengeManager cm;
    private bool switchWndShowing;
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
	
	public Collider[] baseTiles;
	/// <summary>
	/// Scratch list holding the rigidbodies carried by the robot while they are laid out during a
	/// switch; it is cleared after each use.
	/// </summary>
	List<Rigidbody> spawnPayload = new List<Rigidbody>();
	
    private void Awake()
    {
        robotPreview.enabled = false;   
        previewCam.active = false;
        robotSwitchBG.active = false;
        unlimited = false;
        joyOverride = false;
        beltReset = false;
		
		// The level name chooses the match length and competition ID; any other level gets no
		// clock and no joystick lockout.
		if(LevelInfo.current.name == "BELTWAY - 2 MINUTES")
		{
			matchDuration = 120;
			cs2nCompetitionID = "vex-highrise-2014-15";
		}
		else if(LevelInfo.current.name == "BELTWAY - 5 MINUTES")
		{
			matchDuration = 300;
			cs2nCompetitionID = "vex-beltway5mins-2014-15";
		}
		else
		{
			joyOverride = true;
			unlimited = true;
		}

        // Subscribing here means the Belt_On/Belt_Off broadcasts that Update sends also come back
        // to this object's own handler.
        Messenger.Instance.Subscribe(this.OnMessageRecieved);

        matchEndOverride = false;
		gameEnded = false;

		beltOn = false;

		score = 0;
		submitScore = 0;

        cm = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
        // Hooks later robot loads and, if a robot already exists, runs the handler now so robot is
        // set before the first Update or OnGUI call.
        cm.RobotLoaded += this.OnRobotLoaded;
        if (cm.currentRobot)
        {
            this.OnRobotLoaded(cm.currentRobot.transform);
        }

        // Seeds the switch window's selections with the robot and start point currently in use.
        selectedRobot = RobotInfo.current.name;
        selectedStartPoint = LevelInfo.currentStartingPoint.name;
    }

    /// <summary>
    /// Stores the loaded robot for bounds checks and payload placement, and turns on the rear tray
    /// attachment for the two Clawbot IQ variants.
    /// </summary>
    private void OnRobotLoaded(Transform robot)
    {
        this.robot = robot;

        if(RobotInfo.current.name == "Clawbot IQ" || RobotInfo.current.name == "Clawbot IQ - Deluxe")
        {
            robot.FindChild("iqAttachment_rearTray").transform.active = true;
        }
    }

    public void OnMessageRecieved(MessagePacket Packet)
    {
        if (Packet.Type == MessengerEventType.Belt_On)
        {
            beltOn = true;
            // Content is unboxed as a float, so a Belt_On packet must carry a boxed float or the
            // cast throws InvalidCastException.
            tempSpeed = (float)Packet.Content;
        }

        if (Packet.Type == MessengerEventType.Belt_Off)
        {
            beltOn = false;
        }
    }

    public Transform robot;
    private bool joyOverride;
    private bool joysticksDenied;

    private void Update()
    {
        // When the program stops while the belt is on, the belt is switched off and beltReset is
        // set. The broadcast comes back through OnMessageRecieved and clears beltOn, so this runs
        // once and not every frame.
        if ((RobotCControl.state == TEmulatorState.RUNNING) == false && beltOn)
        {
            Messenger.Instance.BroadCastMessageX(new MessagePacket(MessengerEventType.Belt_Off, 0));
            beltReset = true;
        }

        // Once the program runs again, the belt restarts at the last received speed.
        if (((RobotCControl.state == TEmulatorState.RUNNING) == true) && beltReset)
        {
            Messenger.Instance.BroadCastMessageX(new MessagePacket(MessengerEventType.Belt_On, tempSpeed));
            beltReset = false;
        }

        // Joysticks are refused only while a program is running on a level that does not override;
        // joysticksDenied also decides at match end whether a score may be submitted.
        if (Input.GetJoystickNames().Length > 0)
        {
            if ((RobotCControl.state == TEmulatorState.RUNNING) && !joyOverride)
            {
                joysticksDenied = true;
            }
            else
            {
                joysticksDenied = false;
            }


        }
        else
        {
            joysticksDenied = false;
        }

        if (!unlimited)
        {
            // Remaining time is duration minus elapsed, floored at zero, then minus penalties:
            // with 120 s, a timer of 30 and a 20 s penalty this gives 70.
            matchTime = Mathf.Max(0, matchDuration - timer) - touchPenalty;
            // Elapsed time advances only while the emulator runs with the belt off. Otherwise the
            // frame's delta is added to pausedTime, and subtracting that from time since level
            // load keeps the timer frozen.
            if (BinderData.EmulatorState == TEmulatorState.RUNNING && !beltOn)
            {
                timer = Time.timeSinceLevelLoad - pausedTime;
            }
            else
            {
                pausedTime += Time.deltaTime;
            }
        }

        // Each colour's multiplier is its base's owned-ball count plus one, doubled when every
        // ball in that base matches its colour. All() is true on an empty sequence, so an empty
        // base also doubles. Example: a red base owning 2 red balls gives (2+1)*2 = 6, and 3 red
        // balls in the scoring zone add 18.
        if (!gameEnded)
        {
            int redMultiplier = redBase.OwnedBalls.Count() + 1;        
            int greenMultiplier = greenBase.OwnedBalls.Count() + 1;
            int blueMultiplier = blueBase.OwnedBalls.Count() + 1;
            if (redBase.AllBalls.All(b => b.color == Block.Color.Red))
                redMultiplier *= 2;
            if(greenBase.AllBalls.All(b => b.color == Block.Color.Green))
                greenMultiplier *= 2;
            if(blueBase.AllBalls.All(b => b.color == Block.Color.Blue))
                blueMultiplier *= 2;

            score = redMultiplier * scoringZone.AllBalls.Count(b => b.color == Block.Color.Red)
                + greenMultiplier * scoringZone.AllBalls.Count(b => b.color == Block.Color.Green)
                + blueMultiplier * scoringZone.AllBalls.Count(b => b.color == Block.Color.Blue);
        }

        // Time has run out on a timed level. The program is paused each frame unless Continue was
        // pressed, while the submission setup below runs only on the first such frame because
        // gameEnded is set afterwards.
        if (matchTime < .01f && !unlimited)
        {
            if (!matchEndOverride && RobotCControl.state == TEmulatorState.RUNNING)
            {
                RobotCControl.PauseProgram();
            }

            if (!gameEnded)
            {
                Debug.Log(Session.current is CS2N);
                // For a CS2N session the current high score is fetched asynchronously. The end
                // buttons stay hidden until a callback sets showEndButtons again.
                if (Session.current is CS2N)
                {
                    if (!joysticksDenied)
                    {
                        submitMessage = "Please wait...";
                        showEndButtons = false;
                        ((CS2N)Session.current).GetCompetitionScore(cs2nCompetitionID, delegate(float? highScore)
                        {
                            showEndButtons = true;

                            Debug.Log(highScore.HasValue);
                            // Submission is offered when no high score exists or this score is at
                            // least the stored one, within a 0.0001 tolerance.
                            if (!highScore.HasValue || submitScore > highScore.Value - 0.0001)
                            {
                                showSubmitLink = true;
                                submitMessage = "SUBMIT SCORE";
                            }
                            else
                            {
                                submitMessage = "High score is " + Mathf.FloorToInt(highScore.Value);
                            }
                        }, delegate(string error)
                        {
                            Debug.Log("error");
                            showEndButtons = true;
                            submitMessage = error;
                        });
                    }
                    else
                    {
                        // A match in which joysticks were refused ends without any submission
                        // option or message.
                        submitMessage = string.Empty;
                        showEndButtons = true;
                    }
                }
                else
                {
                    submitMessage = "Login to submit.";
                    showEndButtons = true;
                }
            }

            gameEnded = true;
        }
        else
        {
            submitScore = score;
        }

        if (switchWndShowing && robotPreview.enabled == false)
        {
            robotPreview.enabled = true;
            previewCam.active = true;
            robotSwitchBG.active = true;
        }
        else if (!switchWndShowing && robotPreview.enabled)
        {
            robotPreview.enabled = false;
            previewCam.active = false;
            robotSwitchBG.active = false;
        }
    }

    private void OnGUI()
    {
        GUI.BeginGroup(new Rect(scorePosition.x, scorePosition.y, background.width, background.height), background);
        GUI.Label(scoreRect, score.ToString(), scoreStyle);

        // The displayed time is nudged up by two frames before flooring: 59.99 with a 0.016 s
        // frame becomes 60.022 and shows 1:00. A negative time from penalties clamps both parts to
        // zero.
        float adjustedTime = matchTime + 2f * Time.deltaTime;
        int minutes = Mathf.FloorToInt(adjustedTime / 60f);
        int seconds = Mathf.FloorToInt(adjustedTime % 60f);
        
        minutes = minutes < 0 ? 0 : minutes;
        seconds = seconds < 0 ? 0 : seconds;

        if(!unlimited)
            GUI.Label(timerRect, string.Format("{0}:{1:D2}", minutes, seconds), timerStyle);
        else
            GUI.Label(timerRect, "X:XX", timerStyle);
        GUI.EndGroup();

        // The end-of-match window shows only after time ran out and until Continue is pressed;
        // Exit leaves through the ChallengeManager.
        if (gameEnded && !matchEndOverride)
        {
            Rect windowRect = new Rect((Screen.width - matchCompletedWindowStyle.fixedWidth) / 2, (Screen.height - matchCompletedWindowStyle.fixedHeight) / 2,
                matchCompletedWindowStyle.fixedWidth, matchCompletedWindowStyle.fixedHeight);
            GUILayout.BeginArea(windowRect, matchCompletedWindowStyle);
            GUILayout.Label("You scored " + Math.Round((double)score,2) + " points", matchCompletedTextStyle);
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            if (GUILayout.Button(GUIContent.none, continueButtonStyle))
            {
                matchEndOverride = true;
            }
            GUILayout.FlexibleSpace();
            if(GUILayout.Button(GUIContent.none, exitButtonStyle))
            {
                cm.ExitToMenu();
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            if (showSubmitLink)
            {
                GUILayout.BeginHorizontal();
                if (GUILayout.Button(GUIContent.none, submitScoreButton))
                {
                    showSubmitLink = false;
                    submitMessage = "Submitting score...";
                    showEndButtons = false;
                    ((CS2N)Session.current).SendCompetitionScore(cs2nCompetitionID, submitScore, delegate(float highScore)
                    {
                        showEndButtons = true;

                        if (submitScore >= highScore - 0.0001)
                        {
                            submitMessage = string.Empty;
                            ((CS2N)Session.current).OpenCompetitionSubmissionPage(cs2nCompetitionID);
                        }
                        else
                        {
                            submitMessage = "High score is " + Mathf.FloorToInt(highScore);
                        }
                    }, delegate(string error)
                    {
                        showEndButtons = true;
                        submitMessage = error;
                    });
                }
                GUILayout.EndHorizontal();
            }
            else
            {
                GUILayout.Label(submitMessage, submitScoreMessageStyle);
            }

            GUILayout.EndArea();
        }

        switchWndShowing = GUI.Toggle(switchBtnRect, switchWndShowing, new GUIContent(string.Empty, "ttSwitchRobot"), switchBtnStyle);
 
        // The switch window opens only while the match is still running, even though the toggle
        // above stays clickable.
        if (switchWndShowing && !gameEnded)
        {
            GUI.Window(GUIUtility.GetControlID(FocusType.Passive), switchWndRect, delegate(int id)
            {
                GUILayout.Label("CHOOSE YOUR ROBOT", chooseRobotTextStyle);
                GUILayout.BeginArea(robotsRect);
                foreach (var robot in RobotInfo.List)
                {
                    // Every listed robot except the plain Clawbot IQ gets a toggle; picking one
                    // changes RobotInfo.current right away, before SWITCH is pressed.
                    if(robot.name != "Clawbot IQ" && GUILayout.Toggle(selectedRobot == robot.name, robot.name.ToUpper(), robotButtonSyle))
                    {
                        selectedRobot = robot.name;
                        RobotInfo.current = robot;
                    }
                }
                GUILayout.EndArea();

                GUI.BeginGroup(fieldRect, "CHOOSE A STARTING POINT", fieldStyle);
                int spCounter = 0;
                // Start points are paired with SPRects by position, so SPRects needs at least as
                // many entries as the level has start points.
                foreach (var sp in LevelInfo.current.startpoints)
                {
                    if(GUI.Toggle(SPRects[spCounter], selectedStartPoint == sp.name, GUIContent.none, blueSPButtonStyle))
                    {
                        selectedStartPoint = sp.name;
                    }
                    spCounter++;
                }
                GUI.EndGroup();

                // The robot counts as on a start pad if its bounds touch the collider of the
                // object named sp1 or sp2; if not, switching costs a touch penalty.
                bool robotOnStart = GameObject.Find("sp1").collider.bounds.Intersects(robot.GetComponent<RobotControl>().CalculateBounds());

                if(!robotOnStart)
                {
                    robotOnStart = GameObject.Find("sp2").collider.bounds.Intersects(robot.GetComponent<RobotControl>().CalculateBounds());
                }

                if (!robotOnStart)
                {
                    GUI.Label(warningLabelRect, "A 20 second touch penalty will be given for moving the robot.", warningLabelStyle);
                }

                GUILayout.BeginArea(blackLineRect);
                GUILayout.Box(new GUIContent(), blackLine, new GUILayoutOption[] { GUILayout.Width(1), GUILayout.ExpandHeight(true) });
                GUILayout.EndArea();

                GUILayout.BeginArea(closeButtonRect);
                if (GUILayout.Button(GUIContent.none, closeButton))
                {
                    switchWndShowing = false;
                }
                GUILayout.EndArea();

                if (GUI.Button(cancelButtonRect, "CANCEL", cancelButtonStyle))
                {
                    switchWndShowing = false;
                }

                // Applying a switch: it charges the penalty when the robot is off the pads,
                // commits the selected robot and start point, resets the robot, turns the belt
                // off, broadcasts Reset, and closes the window.
                if (GUI.Button(switchButtonRect, "SWITCH", switchButtonStyle))
                {
                    if(!robotOnStart)
                        touchPenalty += 20;
                    RobotInfo.current = RobotInfo.List.Lookup(selectedRobot);
                    LevelInfo.currentStartingPoint = LevelInfo.current.startpoints.Lookup(selectedStartPoint);
					
					
					// Objects the robot is holding are laid out in a row along the world Z axis,
					// centred on the base tile under the robot, or on the robot's position when it
					// is over no tile.
					if(robotOnStart)
					{
						var payloads = robot.FindComponentsInDescendents<IHoldObject>().SelectMany(g => g.Held);
						
						spawnPayload = payloads.ToList();
						
						var tileBelowRobot = Array.FindIndex(baseTiles, t => t.bounds.Contains(robot.position));
						
						// The start point is pulled back by half the total depth so the row ends
						// up centred. With two items 1 unit deep, it starts 1 unit behind the
						// centre and the items land at -0.5 and +0.5.
						var itemPosition = (tileBelowRobot < 0 ? robot.position : baseTiles[tileBelowRobot].bounds.center) - (Vector3.forward * spawnPayload.Sum(p => p.collider.bounds.size.z))/2;
						
						foreach(var p in spawnPayload)
						{
							// Each item steps forward by half its depth before placement and again
							// after, so neighbours sit edge to edge.
							var offset = Vector3.forward *p.collider.bounds.extents.z;
							
							itemPosition += offset;
							
							RaycastHit hit;
							// A ray from 5 units above finds the surface, and the item is raised
							// by its half height plus 0.01 to rest on it. If nothing is hit, it is
							// placed at the row height plus its half height.
							if(Physics.Raycast(itemPosition+(Vector3.up*5), Vector3.down, out hit))
							{
								p.transform.position = hit.point + Vector3.up*(.01f + p.collider.bounds.extents.y);
							}
							else 
								p.transform.position = itemPosition + Vector3.up*p.collider.bounds.extents.y;
							
							itemPosition += offset;
						}
						
						spawnPayload.Clear();
					}
					
					cm.ResetRobotToStart();
                    
                    Messenger.Instance.BroadCastMessageX(new MessagePacket(MessengerEventType.Belt_Off, 0));
                    Messenger.Instance.BroadCastMessageX(new MessagePacket(MessengerEventType.Reset, 0));

                    switchWndShowing = false;

                    // Switching may load a Clawbot IQ variant, so the rear tray is turned on again
                    // here as OnRobotLoaded does.
                    if(RobotInfo.current.name == "Clawbot IQ" || RobotInfo.current.name == "Clawbot IQ - Deluxe")
                    {
                        robot.FindChild("iqAttachment_rearTray").transform.active = true;
                    }
                }
            }, GUIContent.none, switchWndStyle);
        }

        // Pauses the program and shows a blocking image every frame while joysticks are refused or
        // connected without override.
        if (joysticksDenied || (Input.GetJoystickNames().Length > 0 && !joyOverride))
        {
            RobotCControl.PauseProgram();

            GUI.Box(new Rect((Screen.width - noJoysticksImage.width) / 2f, (Screen.height - noJoysticksImage.height) / 2f, noJoysticksImage.width, noJoysticksImage.height), noJoysticksImage, GUIStyle.none);        
        }
    }

    public Texture2D noJoysticksImage;
    
    private string selectedRobot;
    private string selectedStartPoint;
}
