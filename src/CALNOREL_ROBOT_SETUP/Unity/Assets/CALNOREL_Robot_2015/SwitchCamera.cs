/*
 * Chooses which of four camera modes is active and draws the buttons for picking one. When
 * ChallengeManager reports a loaded robot, it is made the target of both SpringFollowCamera and
 * MouseOrbitImproved on this object. Each Update recomputes the look offsets from the robot's
 * bounds, then enables exactly the cameras and scripts the currentCamera mode needs. OnGUI changes
 * currentCamera through toggle buttons or number keys, toggles SensorViz, and draws a tooltip
 * image next to the cursor.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(SpringFollowCamera))]
[RequireComponent(typeof(MouseOrbitImproved))]
public class SwitchCamera : MonoBehaviour
{
  public enum eCamera
  {
    OverTheShoulder = 0,
    PlanView,
    CustomView,
    DriverView
  }

  public eCamera currentCamera;

  public Camera StaticCamera;
  public Camera MovingCamera;
  public Camera DriverCamera;

  private MouseOrbitImproved MouseOrbitScript;
  private SpringFollowCamera SpringFollowCameraScript;

  private RobotControl robot;

  public Rect rect;
  public bool horizontal;

  public Rect sensorButtonRect;
  public GUIStyle camera1;
  public GUIStyle camera2;
  public GUIStyle camera3;
  public GUIStyle camera4;
  public GUIStyle sensorViz;
  
  public Texture2D tooltipCam1;
  public Texture2D tooltipCam2;
  public Texture2D tooltipCam3;
  public Texture2D tooltipCam4;
  public Texture2D tooltipSensorViz;

  /// <summary>
  /// It subscribes to RobotLoaded and also handles a robot that is already loaded, which would
  /// otherwise never raise the event. The direct call to Update sets the camera enable states
  /// before the first frame.
  /// </summary>
  void Awake()
  {
    MouseOrbitScript = this.GetComponent<MouseOrbitImproved>();
    SpringFollowCameraScript = this.GetComponent<SpringFollowCamera>();

    // Listen for when a robot gets loaded.
    ChallengeManager manager = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
    if(manager == null) {
      Debug.LogError("Could not find ChallengeManager in SwitchCamera.cs!");
    } else {
      manager.RobotLoaded += OnRobotLoad;
      if (manager.currentRobot)
      {
        OnRobotLoad(manager.currentRobot.transform);
      }
    }

    this.Update();
  }

  private void OnRobotLoad(Transform robot)
  {
    this.robot = robot.GetComponent<RobotControl>();
    
    this.MouseOrbitScript.Target = robot;
    this.SpringFollowCameraScript.Target = robot;

    // Reset down so it doesn't swing around.
    this.SetCameraOffsets(
      RobotInfo.current.levelsettings.camera.cameraoffset, 
      RobotInfo.current.levelsettings.camera.lookoffset);
    // The offsets must be set first so the reset uses the new level's camera offsets.
    this.SpringFollowCameraScript.ResetPosition();
  }

  private Vector3 cameraOffset;
  private Vector3 lookOffset;
  public void SetCameraOffsets(Vector3 cameraOffset, Vector3 lookOffset)
  {
    this.cameraOffset = cameraOffset;
    this.lookOffset = lookOffset;
  }

  void Update()
  {
    Vector3 position = Vector3.zero;
    if(robot != null) {
      // The offset from the robot's pivot to the centre of its bounds, in the robot's own axes.
      // Zeroing x and z keeps only the height, so taller robots raise both the camera offset and
      // the look-at point.
      position = this.robot.transform.InverseTransformDirection(robot.CalculateBounds().center - robot.transform.position);
      position.x = 0;
      position.z = 0;
    }
    
    this.SpringFollowCameraScript.DesiredOffset = position + cameraOffset;
    this.SpringFollowCameraScript.LookAtOffset = position + lookOffset;

    this.MouseOrbitScript.LookAtOffset = position + lookOffset;
    
    switch (currentCamera)
    {
    case eCamera.OverTheShoulder:
      MovingCamera.enabled = true;
      if (StaticCamera) StaticCamera.enabled = false;
      if (this.DriverCamera) DriverCamera.enabled = false;
      MouseOrbitScript.enabled = false;
      SpringFollowCameraScript.enabled = true;
      break;
    case eCamera.PlanView:
      // Without a StaticCamera the mode falls back to OverTheShoulder. Enable states stay as they
      // were until the next Update applies the fallback.
      if(StaticCamera == null) 
      {
        currentCamera = eCamera.OverTheShoulder;
        break;
      }
     
      MovingCamera.enabled = false;
      StaticCamera.enabled = true;
      if (this.DriverCamera) DriverCamera.enabled = false;
      MouseOrbitScript.enabled = false;
      SpringFollowCameraScript.enabled = false;
      
      break;
    case eCamera.CustomView:
      MovingCamera.enabled = true;
      if (StaticCamera) StaticCamera.enabled = false;
      if (this.DriverCamera) DriverCamera.enabled = false;
      MouseOrbitScript.enabled = true;
      SpringFollowCameraScript.enabled = false;
      break;
      
    case eCamera.DriverView:
      if (!this.DriverCamera)
      {
        this.currentCamera = eCamera.OverTheShoulder;
        break;
      }

      MovingCamera.enabled = false;
      if (StaticCamera) StaticCamera.enabled = false;
      DriverCamera.enabled = true;

      MouseOrbitScript.enabled = false;
      SpringFollowCameraScript.enabled = false;
      break;

    }
  }
  
  /// <summary>
  /// Buttons are added in mode order, and a mode whose camera is unassigned is left out.
  /// availableCameras therefore lists only the modes the user can reach.
  /// </summary>
  void OnGUI()
  {
    List<eCamera> availableCameras = new List<eCamera>();

    GUILayout.BeginArea(rect);

    if (horizontal)
    {
      GUILayout.BeginHorizontal();
    }

    if(GUILayout.Toggle(currentCamera == eCamera.OverTheShoulder, new GUIContent(string.Empty, "ttCam1"), camera1))
    {
      currentCamera = eCamera.OverTheShoulder;
    }
    availableCameras.Add(eCamera.OverTheShoulder);
    
    if(StaticCamera)
    {
      if ( GUILayout.Toggle(currentCamera == eCamera.PlanView, new GUIContent(string.Empty, "ttCam2"), camera2)) 
      {
        currentCamera = eCamera.PlanView;
      }
      availableCameras.Add(eCamera.PlanView);
    }
    
    if(GUILayout.Toggle(currentCamera == eCamera.CustomView, new GUIContent(string.Empty, "ttCam3"), camera3)) 
    {
      currentCamera = eCamera.CustomView;
    }
    availableCameras.Add(eCamera.CustomView);
    
    if(DriverCamera)
    {
      if (GUILayout.Toggle(currentCamera == eCamera.DriverView, new GUIContent(string.Empty, "ttCam4"), camera4))
      {
        currentCamera = eCamera.DriverView;
      }
      availableCameras.Add(eCamera.DriverView);
    }

    if (horizontal)
    {
      GUILayout.EndHorizontal();
    }

    GUILayout.EndArea();

    GetComponent<SensorViz>().enabled = GUI.Toggle(sensorButtonRect, GetComponent<SensorViz>().enabled, 
      new GUIContent(string.Empty, "ttSensorViz"), sensorViz);

    // Keys 1, 2, 3… index availableCameras, not the enum. For example, with no StaticCamera, key 2
    // picks CustomView. Events with no key give KeyCode.None, which is below Alpha1, so the index
    // is negative and ignored.
    int cameraInd = (int)Event.current.keyCode - (int)KeyCode.Alpha1;
    if (cameraInd >= 0 && cameraInd < availableCameras.Count)
    {
      this.currentCamera = availableCameras[cameraInd];
    }
    
    //Draw tooltips
    Texture2D tooltip = null;
    // GUI.tooltip holds the tooltip string of the control under the mouse, and it is matched
    // against the strings passed to each GUIContent above.
    switch (GUI.tooltip) 
    {
      case "ttCam1":
        tooltip = tooltipCam1;
        break;
      case "ttCam2":
        tooltip = tooltipCam2;
        break;
      case "ttCam3":
        tooltip = tooltipCam3;
        break;
      case "ttCam4":
        tooltip = tooltipCam4;
        break;
      case "ttSensorViz":
        tooltip = tooltipSensorViz;
        break;
    }

    if(tooltip != null) 
    {
      float yPosition;

      // The tooltip is centred vertically on the cursor, but it is pinned to the bottom edge when
      // it would overflow the screen.
      if(Event.current.mousePosition.y + tooltip.height/2 > Screen.height) {
        yPosition = Screen.height - tooltip.height;
      } else {
        yPosition = Event.current.mousePosition.y - tooltip.height/2;
      }

      float xPosition;
      // The tooltip is drawn 50 px to the right of the cursor, or flipped to the left if it would
      // overflow. For example, with a screen width of 1024, mouse x at 900 and a 200 px tooltip,
      // 1150 > 1024, so x becomes 900 − 200 − 50 = 650.
      if(Event.current.mousePosition.x + 50 + tooltip.width > Screen.width) {
        xPosition = Event.current.mousePosition.x - tooltip.width - 50;
      } else {
        xPosition = Event.current.mousePosition.x + 50;
      }

      GUI.Label(new Rect(xPosition, yPosition, tooltip.width, tooltip.height), tooltip, string.Empty);
    }
  }
}
