/*
 * Runs a single challenge scene. It finds or spawns the player's robot and announces it through
 * RobotLoaded. It keeps a challenge timer that only advances while the robot program or the input
 * controller is active, and it draws centred popups for success, failure, checkpoints and other
 * notices. Other scripts decide the outcome by calling Checkpoint, FailedChallenge or
 * CompletedChallenge; whichever of failure or completion arrives first wins and blocks the other.
 * Each popup is a flag that OnGUI reads every frame, and the short-lived ones are cleared by
 * delayed Invoke calls.
 */
using UnityEngine;
using System;
using System.Linq;
using Debug = UnityEngine.Debug;

public class ChallengeManager : MonoBehaviour {

    /// <summary>
    /// Challenge time in seconds; it is recomputed each frame from the level clock minus
    /// pausedTime.
    /// </summary>
    private float timer = 0;
    /// <summary>
    /// Level time spent while nothing was running, subtracted so the timer resumes where it
    /// stopped. For example, if the timer reads 4 when the program halts, then by level time 15
    /// pausedTime has grown to 11, so on resuming the timer continues from 4.
    /// </summary>
    private float pausedTime = 0;

    /// <summary>
    /// Once set by FailedChallenge, Checkpoint and CompletedChallenge return early;
    /// completedChallenge blocks FailedChallenge the same way.
    /// </summary>
    private bool failedChallenge = false;
    private bool completedChallenge = false;
    private bool showCompletedPopup = false;
    private bool showFailedPopup = false;
    private bool showCheckpointPopup = false;
    private bool showNotFinishedPopup;
    private bool showNoRobotCPopup;
    private string failMessage = string.Empty;

    /// <summary>
    /// Raised with the robot's transform each time a robot is found, spawned, reset or replaced, so
    /// listeners may be called more than once per scene.
    /// </summary>
    public event Action<Transform> RobotLoaded;

    public GameObject currentRobot { get; private set; }

    public GUIStyle successWindowStyle;
    public GUIStyle failWindowStyle;
    public GUIStyle textStyle;
    public GUIStyle continueButtonStyle;
    public GUIStyle exitButtonStyle;
    public GUIStyle retryButtonStyle;
    public Texture2D checkpointWindow;
    public Texture2D notFinishedWindow;
    public Texture2D noRobotCWindow;
    
    
    
    private void Awake() {
        Application.targetFrameRate = 60;
    }

    private void Start() {

        // A robot already placed in the scene takes priority over spawning one.
        RobotControl robotControl = (RobotControl)FindObjectOfType(typeof(RobotControl));
        if (robotControl == null) {
            // If there isn't one in the scene, then we'll
            // dynamically create one from the robot selected
            // in the previous scene.
            SpawnLocalPlayer();
        } else {
            currentRobot = robotControl.gameObject;
            if (RobotLoaded != null) RobotLoaded(currentRobot.transform);
        }
    }

    /// <summary>
    /// Returns null, and does not raise RobotLoaded, when ChallengeStart.SpawnRobot produces no
    /// robot.
    /// </summary>
    public GameObject SpawnLocalPlayer() {
        currentRobot = ChallengeStart.SpawnRobot();
        if (currentRobot != null) {
            currentRobot.AddComponent<RobotSerializer>();
            if (RobotLoaded != null) RobotLoaded(currentRobot.transform);
        }
        return currentRobot;
    }
    
    /// <summary>
    /// Remote robots get a RobotPuppet instead of a RobotSerializer. They are neither stored in
    /// currentRobot nor announced through RobotLoaded.
    /// </summary>
    public GameObject SpawnRemotePlayer(IModel model, Vector3 position, Quaternion rotation) {
        GameObject result = (GameObject)GameObject.Instantiate(model.Load(), position, rotation);
        if (result != null) {
            result.AddComponent<RobotPuppet>();	
        }
        return result;
    }
    
    void Update() {
        // Either condition keeps the clock running; on any frame with neither, only pausedTime
        // moves, which freezes the timer. A running state also dismisses the no-RobotC notice.
        if ( (RobotCControl.state == TEmulatorState.Running) || this.GetComponent<InputController>().InUse) {
            showNoRobotCPopup = false;
            timer = Time.timeSinceLevelLoad - pausedTime;
        } else {
            pausedTime = Time.timeSinceLevelLoad - timer;
        }
    }

    public float getTimer() {
        return timer;
    }

    /// <summary>
    /// At most one of the completed, failed, checkpoint and not-finished popups is drawn per frame,
    /// in that priority, and the higher ones clear the lower flags so those do not reappear later.
    /// The no-RobotC popup is drawn independently of that chain.
    /// </summary>
    void OnGUI() {
        if (showNoRobotCPopup) {
            Rect noRobotCPopupRect = new Rect((Screen.width - noRobotCWindow.width) / 2, 
                                              (Screen.height - noRobotCWindow.height) / 2, 
                                              noRobotCWindow.width, noRobotCWindow.height);
            GUI.DrawTexture(noRobotCPopupRect, noRobotCWindow);
        }
        if (showCompletedPopup) {
            // Once the player holds the progress badge the flag is dropped, though the window is
            // still drawn for this one frame.
            if (this.GetComponent<BadgeNotifier>().HasProgressBadge()) {
                showCompletedPopup = false;
            }
            Rect windowRect = new Rect((Screen.width - successWindowStyle.fixedWidth) / 2, 
                                       (Screen.height - successWindowStyle.fixedHeight) / 2, 
                                       successWindowStyle.fixedWidth, successWindowStyle.fixedHeight);
            GUILayout.BeginArea(windowRect, successWindowStyle);
            GUILayout.BeginHorizontal();
            // The buttons have empty content, so their look comes entirely from the assigned
            // styles.
            if (GUILayout.Button(new GUIContent(), continueButtonStyle)) {
                showCompletedPopup = false;
            }		
            GUILayout.FlexibleSpace();
            if (GUILayout.Button(new GUIContent(), exitButtonStyle)) {
                ExitToMenu();
            }
            GUILayout.EndHorizontal();				    
            GUILayout.EndArea();
            
            showNotFinishedPopup = false;
            showCheckpointPopup = false;
        } else if (showFailedPopup) {
            Rect windowRect = new Rect((Screen.width - failWindowStyle.fixedWidth) / 2, 
                                       (Screen.height - failWindowStyle.fixedHeight) / 2, 
                                       failWindowStyle.fixedWidth, failWindowStyle.fixedHeight);
            GUILayout.BeginArea(windowRect, failWindowStyle);
            if (!string.IsNullOrEmpty(failMessage)) {
                GUILayout.Label(failMessage, textStyle);
            }

            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            if (GUILayout.Button(new GUIContent(), retryButtonStyle)) {
                RestartChallenge();
            }	
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
            
            showNotFinishedPopup = false;
            showCheckpointPopup = false;
        } else if (showCheckpointPopup) {
            // As with the completed popup, holding the motivation badge drops the flag after this
            // frame's draw.
            if (this.GetComponent<BadgeNotifier>().HasMotivationBadge()) {
                showCheckpointPopup = false;
            }
            Rect checkpointPopupRect = new Rect((Screen.width - checkpointWindow.width) / 2, 
                                                (Screen.height - checkpointWindow.height) / 2, 
                                                checkpointWindow.width, checkpointWindow.height);
            GUI.DrawTexture(checkpointPopupRect, checkpointWindow);
            showNotFinishedPopup = false;
        } else if (showNotFinishedPopup) {
            Rect notFinishedPopupRect = new Rect((Screen.width - notFinishedWindow.width) / 2, 
                                                (Screen.height - notFinishedWindow.height) / 2, 
                                                notFinishedWindow.width, notFinishedWindow.height);
            GUI.DrawTexture(notFinishedPopupRect, notFinishedWindow);
        }
    }

    /// <summary>
    /// Reloading the current scene resets every field of this component, including the timer and
    /// outcome flags.
    /// </summary>
    public void RestartChallenge() {
        RobotCControl.StopProgram();
        Application.LoadLevel(Application.loadedLevel);
    }
    
    public void ResetRobotToStart() {
        RobotCControl.StopProgram();
        if (currentRobot != null) {            
            GameObject.Destroy(currentRobot);
        }
        // The new robot is spawned at the default start, so the old robot's position is discarded.
        currentRobot = ChallengeStart.SpawnRobot();
        currentRobot.AddComponent<RobotSerializer>();
        if (RobotLoaded != null) RobotLoaded(currentRobot.transform);
    }
    
    /// <summary>
    /// Unity's Destroy only takes effect at the end of the frame, so currentRobot.transform can
    /// still be read to place the replacement where the old robot was.
    /// </summary>
    public void ReplaceRobot() {
        if (currentRobot == null) {
            ResetRobotToStart();
        } else {
            GameObject.Destroy(currentRobot);
            currentRobot = ChallengeStart.SpawnRobot(currentRobot.transform);
            currentRobot.AddComponent<RobotSerializer>();
            if (RobotLoaded != null) RobotLoaded(currentRobot.transform);
        }
    }
    
    public void ExitToMenu() {
        RobotCControl.StopProgram();
        // Falls back to scene index 0 when no menu scene is configured.
        if (ProductInfo.current != null && !string.IsNullOrEmpty(ProductInfo.current.menuLevel)) {
            Application.LoadLevel(ProductInfo.current.menuLevel);
        } else {
            Application.LoadLevel(0);
        }
    }

    public void Checkpoint(string slug) {
        if (failedChallenge) {
            return;
        }

        if (String.IsNullOrEmpty(slug)) {
            Debug.LogWarning("Checkpoint achievement slug is null");
            return;
        }

        // The popup is only shown to players without the motivation badge, but the achievement
        // below is sent either way.
        if (!this.GetComponent<BadgeNotifier>().HasMotivationBadge()) {
            showCheckpointPopup = true;
            // Cancelling first restarts the countdown, so repeated checkpoints keep the popup up
            // until two seconds after the last one. The string must match the method name exactly.
            CancelInvoke("HideCheckpointPopup");
            Invoke("HideCheckpointPopup", 2f);
        }

        Session.current.SendAchievements(new AchievementRef[] { new AchievementRef(slug) });
    }

    /// <summary>
    /// Ignored after completion; a repeated failure only replaces the message.
    /// </summary>
    public void FailedChallenge(string message = "") {
        if (completedChallenge) {
            return;
        }
        failedChallenge = true;

        RobotCControl.PauseProgram();
        failMessage = message;
        showFailedPopup = true;
    }

    public void CompletedChallenge(string slug = null) {
        if (failedChallenge) {
            return;
        }
        completedChallenge = true;
        RobotCControl.PauseProgram();

        if (!String.IsNullOrEmpty(slug)) {
            Session.current.SendAchievements(new AchievementRef[] { new AchievementRef(slug) });
        }

        // If the player already has a progress badge, just end the game.
        // Otherwise, open the popup window.
        if (!this.GetComponent<BadgeNotifier>().HasProgressBadge()) {
            showCompletedPopup = true;
        }
    }

    public void ShowNoRobotCPopup() {
        showNoRobotCPopup = true;
        // Cancelling before invoking restarts the five-second countdown on each call; the string
        // must match HideNoRobotCPopup.
        CancelInvoke("HideNoRobotCPopup");
        Invoke("HideNoRobotCPopup", 5f);
    }
    
    public void HideNoRobotCPopup() {
        showNoRobotCPopup = false;
    }

    void HideCheckpointPopup() {
        showCheckpointPopup = false;
    }

    public void ShowNotFinishedPopup() {
        showNotFinishedPopup = true;
        // Repeated calls restart the three-second countdown instead of stacking hides.
        CancelInvoke("HideNotFinishedPopup");
        Invoke("HideNotFinishedPopup", 3f);
    }

    public void HideNotFinishedPopup() {
        showNotFinishedPopup = false;
    }
}
