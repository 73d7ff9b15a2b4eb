/*
 * Lets the user place a chain of waypoints on terrain around a robot by clicking, and draws
 * measuring lines ("tapes") with distance and turn-angle labels from the robot through each
 * waypoint and to tracked goal objects. All tapes and waypoint objects live in the static lists of
 * GlobalVarsMeasurementToolKit, so every Toolkit method reads and writes the same shared state.
 * Start resolves the camera and robot and creates the heading line. Each Update, while the tool is
 * on, handles left clicks (add a waypoint and a USER tape) and right clicks (drop the last one),
 * adds and removes GOAL tapes as goals enter or leave view, then redraws every tape. DrawTapes
 * also advances the chain when the robot reaches the first waypoint, and clears the chain when the
 * first leg grows too long.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;



/// <summary>
/// Survives scene loads through DontDestroyOnLoad, but resets the shared state and destroys itself
/// once no object named BrainCube can be found.
/// </summary>
public class Toolkit : MonoBehaviour
{
    public Rect ToolKitWindowRect;
    Transform OBJ;
    public Camera cameraToUse;
    public GameObject WayPointPrefab;
    public Transform WayPointsRoot;
    public GameObject LabelPrefab;
    public Transform LabelsRoot;
    public GameObject LineSegPrefab;
    public GameObject LineSegHeadingPrefab;
    public Transform LineSegmentRoot;
    public bool TrackObjectsinRobotsFOV;
    public Texture2D StickyLeftIcon, StickyRightIcon;


    ///------Debugging Vars ------// 
    private int _RVWOTerrainLayerIndex = 8;
    /// <summary>
    /// Upper bound on USER tapes at once; a left click is ignored when the count already equals it.
    /// Also used as a modulus when picking a label colour.
    /// </summary>
    public int MaxWayPointsCount = 2;
    public bool useMainCamera = true;

    /// <summary>
    /// Width applied to both ends of every LineRenderer this class creates.
    /// </summary>
    public float wid = 0.01f;

    /// <summary>
    /// Write-only; changes the layer used to build the terrain raycast mask in getValidSpot.
    /// </summary>
    public int RVWOTerrainLayerIndex
    {
        set
        {
            _RVWOTerrainLayerIndex = value;
        }
    }

    /// <summary>
    /// Mode that decides how a left or right click is handled in Update.
    /// </summary>
    public enum WPMode { NONE, SINGLE, MULTIPLE, SETGOAL };

    //Tracking GOAL variables
    public bool EnableObjectTracking = true;
    public bool TrackObjectsinCameraView = true;
    public List<GameObject> GoalsToTrack = new List<GameObject>();

    /// <summary>
    /// Full field-of-view angle in degrees; IsGOALinFOV passes half of it to the FOV test, which is
    /// 67.5 for the default of 135.
    /// </summary>
    public float FOVRange = 135f;
    /// <summary>
    /// Maximum robot-to-goal distance for a goal tape to be created or kept.
    /// </summary>
    public float MeasurementRadius = 3f;
    /// <summary>
    /// A clicked spot is accepted only if it is closer than the max radius to the robot and farther
    /// than the min radius from the previous waypoint, or from the robot when none exists. If the
    /// first tape grows longer than the max radius, all waypoints are cleared.
    /// </summary>
    public float WayPointsAllowedMaxRadius = 4f;
    public float WayPointsAllowedMinRadius = 0.1f;
    public List<Rect> RectsToAvoid = new List<Rect>();
    private float RayCastDistance = 1000f;


    /// <summary>
    /// Offsets added to raw positions: the waypoint offset goes on clicked hit points and tape
    /// endpoints, and the heading offset goes on both ends of the heading line.
    /// </summary>
    public Vector3 WayPointElevationFactor;
    public Vector3 HeadingElevationFactor;
    public float HeadingRayLength;
    /// <summary>
    /// Label colours for USER tapes, picked by tape index; see the colour selection in Update.
    /// </summary>
    public List<Color> listColor = new List<Color>() { Color.cyan, Color.green, Color.white};
    public Color defaultObjectColor = Color.red;
    /// <summary>
    /// When the first USER tape's length, rounded to centimetres, falls below this, the robot
    /// counts as having reached that waypoint.
    /// </summary>
    public float RobotReachedWayPointDistThreshHold = 0.1f;

    
    Vector3 RobotPostion;
    Vector3 TargetPoint;
    Camera cam;


    GameObject RobotHeadingLine;
    LineRenderer lr;

    
    LineRenderer lrRobotHeading;

    WPMode mode =  WPMode.NONE;

    Transform robot;

    float angle;

    Vector3 Headingdir;

    /// <summary>
    /// Mode before the last call to SetSingleWPMode, SetMultipleWPMode or SetWPModeNone;
    /// SetGOALWPMode does not update it.
    /// </summary>
    WPMode oldMode;


    public GameObject LabelPrefabLeft;
    public GameObject LabelPrefabRight;

    
     
    /// <summary>
    /// Handler for ChallengeManager.RobotLoaded, also called directly. Indices start at 1 and the
    /// min-index helpers return 0 when no tape of that type exists, so a positive value means a
    /// first tape exists. Its start is moved onto the new robot so the chain stays attached to it,
    /// while later tapes, which start at waypoints, are left alone.
    /// </summary>
    public void ResetRobot(Transform robot)
    {
        this.robot = robot;

        int minIndex = getUSERTapeMinIndex();

        if (minIndex > 0)
        {
            Tape tp = getTapeByTypeIndex(TapeType.USER, minIndex);
            tp.StartPoint = robot.gameObject;
        }

        int goalMinIndex = getGOALTapeMinIndex();
        if (goalMinIndex > 0)
        {
            Tape tp = getTapeByTypeIndex(TapeType.GOAL, goalMinIndex);
            tp.StartPoint = robot.gameObject;
        }

    }
    
    /// <summary>
    /// Resolves the camera and robot, creates the heading line, and registers the toolkit window
    /// rectangle in RectsToAvoid.
    /// </summary>
    void Start()
    {
        
        if (useMainCamera)
        {
            cam = Camera.main;
        }
        else
        {
            cam = cameraToUse;
        }

        FindRobotForStartingWayPoint();

        //Creating ROBOT HEADING Line  -- Display it as black line
        GlobalVarsMeasurementToolKit._RobotHeadingLine = Instantiate(LineSegHeadingPrefab) as GameObject;
        GlobalVarsMeasurementToolKit._RobotHeadingLine.name = "HEADING";
        lrRobotHeading = GlobalVarsMeasurementToolKit._RobotHeadingLine.GetComponent<LineRenderer>();
        lrRobotHeading.SetWidth(wid, wid);
        GlobalVarsMeasurementToolKit._RobotHeadingLine.transform.parent = LineSegmentRoot;

        lrRobotHeading.transform.parent = LineSegmentRoot;

        RectsToAvoid.Add(ToolKitWindowRect);

        // Keeps this component's GameObject across scene loads; Update removes it when BrainCube
        // is gone.
        DontDestroyOnLoad(this);
    }

    void Update()
    {
        // Reset sets _IsON to false, so the rest of this frame skips the tool block below; Destroy
        // itself takes effect at the end of the frame.
        if (!GameObject.Find("BrainCube"))
        {
            GlobalVarsMeasurementToolKit.Reset();
            Destroy(gameObject);
        }

    
        if (GlobalVarsMeasurementToolKit._IsON)
        {
            // Looks up the robot lazily through the ChallengeManager on BrainCube, which covers a
            // robot loaded after Start.
            if (robot == null)
            {
                GameObject currentRobot = GameObject.Find("BrainCube").GetComponent<ChallengeManager>().currentRobot;
                robot = currentRobot ? currentRobot.transform : null;

                if (!robot)
                {
                    UnityEngine.Debug.Log("Missing Robot!");
                }
            }
            else
            {
                angle = -robot.transform.rotation.eulerAngles.y;
            }

            if (robot)
            {
                // The camera is re-read every frame so a change of Camera.main or cameraToUse
                // takes effect at once; UpdateTape then hands it to every label.
                if (useMainCamera)
                {
                    cam = Camera.main;
                }
                else
                {
                    cam = cameraToUse;
                }
                
                Headingdir = robot.forward;

                // The heading line runs HeadingRayLength units along the robot's forward axis,
                // with both ends raised by HeadingElevationFactor.
                lrRobotHeading.SetPosition(0, robot.position + HeadingElevationFactor);
                lrRobotHeading.SetPosition(1, robot.position + (Headingdir * HeadingRayLength) + HeadingElevationFactor);



                // hotControl is zero only when no IMGUI control owns the mouse, so clicks on GUI
                // buttons do not place waypoints.
                if (Input.GetMouseButtonDown(0) && GUIUtility.hotControl == 0)
                {
                    
                    // Both values are read before anything is added, so they describe the chain as
                    // it was before this click.
                    int tapeCount = getUSERTapeCount();
                    int userMaxIndex = getUSERTapeMaxIndex();

                    TargetPoint = getValidSpot(Input.mousePosition);

                    // Vector3.zero is how getValidSpot reports that the spot failed a test, so
                    // nothing is created.
                    if (TargetPoint == Vector3.zero)
                    {
                        return;
                    }
                    if (mode == WPMode.SINGLE)    // single point simple mode is disabled.
                    {
                    }
                    else if(mode == WPMode.MULTIPLE)
                    {
                        // Equivalent to tapeCount >= MaxWayPointsCount; with the default of 2, a
                        // third click is ignored until a tape is removed.
                        if (tapeCount > MaxWayPointsCount - 1)
                            return;
                        
                        GameObject wayPoint = Instantiate(WayPointPrefab, TargetPoint, Quaternion.identity) as GameObject;
                        wayPoint.transform.parent = WayPointsRoot;
                        GlobalVarsMeasurementToolKit._lstWaypoints.Add(wayPoint);

                        GameObject lineObject = Instantiate(LineSegPrefab) as GameObject;
                        lr = lineObject.GetComponent<LineRenderer>();
                        lr.SetWidth(wid, wid);
                        lineObject.transform.parent = LineSegmentRoot;

                        //Set Label on LEFT
                        GameObject label;
                        // Side and colour follow the current max index. With no tapes (max 0), the
                        // new tape 1 gets the right label and listColor[0 % 2 % 3], cyan. With max
                        // 1, the new tape 2 gets the left label and listColor[1], green. The last
                        // modulus keeps the index within listColor.
                        if (userMaxIndex % 2 == 1)
                        {
                            label = Instantiate(LabelPrefabLeft) as GameObject;
                        }
                        else // Set Label on RIGHT
                        {
                            label = Instantiate(LabelPrefabRight) as GameObject;
                        }
                        
                        label.GetComponent<GUIText>().text = string.Empty; 
                        label.GetComponent<GUIText>().material.color = listColor[userMaxIndex % MaxWayPointsCount % listColor.Count];
                        label.GetComponent<ObjectLabel>().cameraToUse = cam;
                        label.GetComponent<ObjectLabel>().target = wayPoint.transform;
                        label.transform.parent = LabelsRoot;


                        try
                        {

                           
                                // The first tape runs from the robot to the new waypoint, entry 0
                                // of the shared list; later tapes run from the previous waypoint
                                // to the newest. The shared list itself is stored as each tape's
                                // WayPoints, so every USER tape refers to the same list.
                                if (tapeCount == 0)
                                {
                                    AddTape("usertape", userMaxIndex + 1, TapeType.USER, robot.gameObject, GlobalVarsMeasurementToolKit._lstWaypoints[0], GlobalVarsMeasurementToolKit._lstWaypoints, label, lineObject);
                                }
                                else
                                {
                                    AddTape("usertape", userMaxIndex + 1, TapeType.USER, GlobalVarsMeasurementToolKit._lstWaypoints[GlobalVarsMeasurementToolKit._lstWaypoints.Count - 2], GlobalVarsMeasurementToolKit._lstWaypoints[GlobalVarsMeasurementToolKit._lstWaypoints.Count - 1], GlobalVarsMeasurementToolKit._lstWaypoints, label, lineObject);
                                }                           
                        }
                        catch (UnityException ex)
                        {
                            UnityEngine.Debug.Log(ex.Message + "  " + ex.StackTrace);
                        }
                    }
                    else if (mode == WPMode.SETGOAL)
                    {
                    }
                }

                //Clear the last point  only
                if (Input.GetMouseButtonUp(1) && GUIUtility.hotControl == 0)
                {
                    int tapeCount = getUSERTapeCount();
                    int userMaxIndex = getUSERTapeMaxIndex();

                    // A right click removes the highest-index USER tape. clearThisTape destroys
                    // its end waypoint object, and the matching last entry of the shared waypoint
                    // list is then dropped.
                    if (mode == WPMode.MULTIPLE)
                    {
                        //Remove Tape & Waypoint
                        //Clear only last tape
                        if (tapeCount > 0)
                        {
                            clearThisTape(getTapeByTypeIndex(TapeType.USER, userMaxIndex));

                            if (GlobalVarsMeasurementToolKit._lstWaypoints.Count > 0)
                            {
                                GlobalVarsMeasurementToolKit._lstWaypoints.RemoveAt(GlobalVarsMeasurementToolKit._lstWaypoints.Count - 1);
                            }
                        }
                    }
                }// end of RIGHT Mouse Button Press
                
                
                
                if (EnableObjectTracking)
                { 
                    TrackObjectsInFOV();  // This is for adding/deleting tape are of GOALs to Dynamically
                }

                // Labels receive the current camera first; DrawTapes then positions the lines,
                // writes the label text, and may advance or clear the chain.
                UpdateTape();
                DrawTapes();
            }// if robot != null end
        }// toolkit enabled check
    } // Update() end




    /// <summary>
    /// Showing or hiding follows the flag. Turning off also sets mode to NONE without recording
    /// oldMode, so clicks stay inactive after turning back on until a mode is chosen again.
    /// </summary>
    public void TurnONOFF(bool on)
    {
        GlobalVarsMeasurementToolKit._IsON = on;

        SetTapeVisible(GlobalVarsMeasurementToolKit._IsON);

        if (!on)
        {
            mode = WPMode.NONE;
        }
    } // end of SetMeasurementVisibility

    

    public bool IsON()
    {
        return GlobalVarsMeasurementToolKit._IsON;
    }

    public void SetSingleWPMode()
    {
        oldMode = mode;
        mode = WPMode.SINGLE;
    }

    public void SetMultipleWPMode()
    {
        oldMode = mode;
        mode = WPMode.MULTIPLE;
    }

    /// <summary>
    /// Removes the USER tapes with their labels and lines, then destroys every waypoint object in
    /// the shared list and empties it; GOAL tapes are kept.
    /// </summary>
    public void ClearWayPoints()
    {
        clearTapes();

        //DEstroy all remaining waypoints objects
        if (GlobalVarsMeasurementToolKit._lstWaypoints.Count > 0)
        {
            foreach (GameObject wayPoint in GlobalVarsMeasurementToolKit._lstWaypoints)
            {
                Destroy(wayPoint);
            }
        }

        GlobalVarsMeasurementToolKit._lstWaypoints.Clear();
    }

    public void SetWPModeNone()
    {
        oldMode = mode;
        mode = WPMode.NONE;
    }

    public WPMode GetMode()
    {
        return mode;
    }

    public WPMode GetPrevMode()
    {
        return oldMode;
    }

    public void SetGOALWPMode()
    {
        mode = WPMode.SETGOAL;
    }

    /// <summary>
    /// Creates a GOAL tape from the robot to Goal unless a tape with this name already exists, so
    /// calling it every frame for a visible goal adds the tape only once. Its index is one above
    /// the current GOAL max, starting at 1, and its label uses defaultObjectColor. The robot field
    /// must already be set.
    /// </summary>
    public void AddGoals(string Name, GameObject Goal)
    {
        if (!IsTapeExists(Name))
        {
            GameObject lineObject = Instantiate(LineSegPrefab) as GameObject;
            lr = lineObject.GetComponent<LineRenderer>();
            lr.SetWidth(wid, wid);
            lineObject.transform.parent = LineSegmentRoot;

            List<GameObject> points = new List<GameObject>();
            points.Add(Goal);

            GameObject label = Instantiate(LabelPrefab) as GameObject;
            label.GetComponent<GUIText>().text = string.Empty; 
            label.GetComponent<ObjectLabel>().cameraToUse = cam;
            label.GetComponent<ObjectLabel>().target = Goal.transform;
            label.GetComponent<GUIText>().material.color = defaultObjectColor;    //Color points to GOAL as Type is used properly to distingush USER/GOAL tapes
            label.transform.parent = LabelsRoot;

            AddTape(Name, getGOALTapeMaxIndex() + 1, TapeType.GOAL, robot.gameObject, Goal, points, label, lineObject);
        }
    }

    /// <summary>
    /// This method is added to track objects in both Camera and Robot view
    /// Assumes Track Objects in cameraview is by default enabled.
    /// </summary>
    public void TrackObjectsInFOV()
    {
       
        //Same tapes will not be added.
        //foreach goal in goalstotrack
        int i = 0;
        // A tape's name is the goal's name plus the goal's position in GoalsToTrack, so an
        // unchanged entry maps to the same tape name and AddGoals' existence check stops
        // duplicates. Camera-view tracking takes precedence; the robot-FOV test is used only when
        // TrackObjectsinCameraView is false.
        foreach (GameObject go in GoalsToTrack)
        {
            //it should use collider to check visibility as some of the goalIndicators are not associated to Renderer
            if (go != null)
            {
                if (TrackObjectsinCameraView)
                {
                    if (go.gameObject.IsVisibleFrom(cam) && IsGOALinRadius(go.transform.position))
                    {
                        AddGoals(go.name + i.ToString(), go);
                    }

                }
                // if it should monitor object based on the signed value
                else if (TrackObjectsinRobotsFOV && IsGOALinFOV(go.transform.position))
                {
                    AddGoals(go.name + i.ToString(), go);
                }
            }//IF GO is null, Check END
            i++;
        }// foreach goalstotrack check end
        // Iterates a copy because clearThisTape removes from _Tapes, and changing a List during
        // foreach would throw. A goal tape is removed when its target is gone or fails the same
        // test used to add it.
        foreach (Tape tp in GlobalVarsMeasurementToolKit._Tapes.ToList())
        {
            if (tp.Type == TapeType.GOAL)
            {
                //Destroys tape that have invalid target points
                if (tp.WayPoints[0].gameObject == null)
                {
                    clearThisTape(tp);
                }
                else
                {
                    //Destroys tape that are not in FOV  
                    if (TrackObjectsinCameraView)
                    {
                        if (!tp.WayPoints[0].gameObject.IsVisibleFrom(cam) || !IsGOALinRadius(tp.WayPoints[0].gameObject.transform.position))
                        {
                            clearThisTape(tp);
                        }
                    }
                    else if (TrackObjectsinRobotsFOV && !IsGOALinFOV(tp.EndPoint.transform.position))
                    {
                        clearThisTape(tp);
                    }
                }

            }//IF TYPE = GOAL END
        }//FOREACH TAPE LOOP
    }

    /// <summary>
    /// Casts a ray from the camera through the mouse position, up to RayCastDistance, against the
    /// terrain layer only; layer 8 gives mask 1 &lt;&lt; 8 = 256. The hit must also lie within the
    /// max radius of the robot and beyond the min radius from the last waypoint. The point is
    /// returned raised by WayPointElevationFactor, or Vector3.zero on any failure.
    /// </summary>
    public Vector3 getValidSpot(Vector3 mousePosition)
    {
        Ray ray = cam.ScreenPointToRay(mousePosition);

        int mask = 1 << _RVWOTerrainLayerIndex;

        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, RayCastDistance, mask) && // point is on terrain
                Measurements.Distance3D(robot.position, hit.point) < WayPointsAllowedMaxRadius && // it is within the allowed circle
                getDistanceFromLastPoint(hit.point) > WayPointsAllowedMinRadius) // is it far enough from the last point
        {
            return hit.point + WayPointElevationFactor;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Input.mousePosition has its origin at the bottom-left while GUI rects use the top-left, so y
    /// is flipped: on a 1080-pixel screen, mouse y 100 becomes 980.
    /// </summary>
    public bool MouseOver()
    {
        Vector2 mousePos = Input.mousePosition;

        mousePos.y = Screen.height - Input.mousePosition.y;

        return ToolKitWindowRect.Contains(mousePos);

    }

    /// <summary>
    /// USER tapes are always appended; a GOAL tape is appended only when no tape of any type has
    /// the same name.
    /// </summary>
    private void AddTape(string Name, int index, TapeType type, GameObject startingPoint, GameObject endPoint, List<GameObject> wayPoints, GameObject label, GameObject lineSegment)
    {
        if (type == TapeType.USER)
        {
            GlobalVarsMeasurementToolKit._Tapes.Add(new Tape(Name, index, type, startingPoint, endPoint, wayPoints, label, lineSegment));
        }
        else if (type == TapeType.GOAL && GlobalVarsMeasurementToolKit._Tapes.FirstOrDefault(item => item.Name == Name) == null)
        {
            GlobalVarsMeasurementToolKit._Tapes.Add(new Tape(Name, index, type, startingPoint, endPoint, wayPoints, label, lineSegment));
        }
    }

    private bool IsTapeExists(string Name)
    {
        return !(GlobalVarsMeasurementToolKit._Tapes.FirstOrDefault(item => item.Name == Name) == null);
    }

    /// <summary>
    /// Pushes the current camera to every label's ObjectLabel.
    /// </summary>
    private void UpdateTape()
    {
        foreach (Tape tp in GlobalVarsMeasurementToolKit._Tapes.ToList())
        {
            tp.Label.GetComponent<ObjectLabel>().cameraToUse = cam;
        }// FOR LOOP
    }


   
    /// <summary>
    /// Redraws every tape each frame and sets its label to distance and signed angle. Distance is
    /// rounded to centimetres: 1.2345 becomes 123.45, rounds to 123, and shows as 1.23. Reaching
    /// and overflow are only flagged inside the loop and acted on afterwards, because
    /// MoveCurrentWayPointNext and ClearWayPoints remove from _Tapes, which this foreach is
    /// enumerating.
    /// </summary>
    private void DrawTapes()
    {
        int minIndex = getUSERTapeMinIndex();

        bool IsPointReached = false;
        bool arePointsMaxedOut = false;

        foreach (Tape tp in GlobalVarsMeasurementToolKit._Tapes)
        {
            LineRenderer lr = tp.LineSegment.GetComponent<LineRenderer>();

            lr.SetPosition(0, tp.StartPoint.transform.position + WayPointElevationFactor);
            lr.SetPosition(1, tp.EndPoint.transform.position + WayPointElevationFactor);

            //Angle Calculate:

            float distance = Measurements.Distance3D(tp.StartPoint.transform.position, tp.EndPoint.transform.position); distance = Mathf.Round(distance * 100) / 100;

            // Point Reached Condition. Move next point from the toolkit.
            if (tp.Type == TapeType.USER && tp.Index == minIndex && distance < RobotReachedWayPointDistThreshHold)
            {
                IsPointReached = true;
            }

            // Applies to a tape of either type whose index equals the first USER index. When its
            // length exceeds WayPointsAllowedMaxRadius, all USER waypoints are cleared after the
            // loop.
            if (tp.Index == minIndex && distance > WayPointsAllowedMaxRadius)
            {
                 arePointsMaxedOut =true;
            }

            Vector3 tapeDir = tp.EndPoint.transform.position - tp.StartPoint.transform.position;

            // The first USER leg and every GOAL tape are measured against the robot's heading.
            // Each later USER leg is measured against the previous leg's direction, which gives
            // the turn needed at that waypoint; the sign comes from
            // Measurements.AngleWithDirection about robot.up.
            if (tp.Index == minIndex || tp.Type == TapeType.GOAL)
            {
                angle = Measurements.AngleWithDirection(Headingdir, tapeDir, robot.up);
            }
            else if (tp.Index > minIndex) //multiple tape
            {
                Tape prevTape = getTapeByTypeIndex(tp.Type, tp.Index - 1);

                Vector3 prevTapeDir = prevTape.EndPoint.transform.position - prevTape.StartPoint.transform.position;

                angle = Measurements.AngleWithDirection(prevTapeDir, tapeDir, robot.up);
            }

            // Rounded to two decimals like the distance. Non-negative values get an explicit plus,
            // so 5 shows as +5 and -12.3 as -12.3, and the label's sticky icon side follows the
            // sign.
            angle = Mathf.Round(angle * 100) / 100;

            string text = angle < 0 ? angle.ToString() : "+" + angle.ToString();

            if (angle < 0)
            {
                SetStickyLabelLeft(tp.Label);
            }
            else
            {
                SetStickyLabelRight(tp.Label);
            }

            if (tp.Type == TapeType.USER)
            {
                tp.Label.GetComponent<GUIText>().text = distance.ToString() + " m \n" + text;
            }
            else if (tp.Type == TapeType.GOAL)
            {
                tp.Label.GetComponent<GUIText>().text = distance.ToString() + " m \n" + text;     
            }
        }

        if (IsPointReached)
        {
            MoveCurrentWayPointNext();
        }

        if (arePointsMaxedOut)
        {
            ClearWayPoints();
        }
    }

    /// <summary>
    /// Measures from the end of the highest-index USER tape, the newest waypoint, or from the robot
    /// when no USER tape exists.
    /// </summary>
    private float getDistanceFromLastPoint(Vector3 point)
    {
        Tape tp = GlobalVarsMeasurementToolKit._Tapes.Where(rs => rs.Type == TapeType.USER).OrderByDescending(rs => rs.Index).FirstOrDefault();

        if (tp == null)
        {
            return Measurements.Distance3D(robot.position, point);
        }

        return Measurements.Distance3D(tp.EndPoint.transform.position, point);
    }

    #region Visibility

    /// <summary>
    /// Toggles the heading line and every tape's line and label components. For USER tapes it also
    /// toggles each waypoint's mesh; since all USER tapes share one waypoint list, the same meshes
    /// are set once per USER tape.
    /// </summary>
    private void SetTapeVisible(bool show)
    {
        //Robot Heading Line
        if (lrRobotHeading != null)
        {
            lrRobotHeading.enabled = show;
        }

        //Waypoints & Tapes
        foreach (Tape tp in GlobalVarsMeasurementToolKit._Tapes)
        {
            tp.LineSegment.GetComponent<LineRenderer>().enabled = show;
            tp.Label.GetComponent<GUIText>().enabled = show;

            tp.Label.GetComponent<GUITexture>().enabled = show;
            tp.Label.GetComponent<ObjectLabel>().enabled = show;            

            if (tp.Type != TapeType.GOAL)
            {
                // first wp
                foreach (GameObject wp in tp.WayPoints) // // if exists. waypoints is a list not to be confused with only one waypoint
                {
                    wp.GetComponentInChildren<MeshRenderer>().enabled = show;
                }
            }
        }
    }

    #endregion

    #region Clear -- includes for both USER & GOAL tapes
    //removes all tapes
    private void clearTapes()
    {
        //Tape User Only
        List<Tape> tps = GlobalVarsMeasurementToolKit._Tapes.FindAll(s => s.Type == TapeType.USER);

        // tps is a separate list returned by FindAll, so removing from _Tapes inside this loop is
        // allowed. Waypoint objects are not destroyed here; ClearWayPoints does that.
        foreach (Tape tp in tps)
        {
            if (tp != null)
            {
                Destroy(tp.Label);
                Destroy(tp.LineSegment);

                GlobalVarsMeasurementToolKit._Tapes.Remove(tp);
            }
        }
    }

    //used by both tape types
    private bool clearThisTape(Tape tp)
    {
        // GOAL tapes end at a tracked scene object, so only a USER tape's end waypoint is
        // destroyed. Returns false when tp is null, as when a lookup found nothing.
        if (tp != null)
        {
            if (tp.Type != TapeType.GOAL)
            {
                Destroy(tp.EndPoint);
            }

            Destroy(tp.Label);
            Destroy(tp.LineSegment);


            GlobalVarsMeasurementToolKit._Tapes.Remove(tp);

            return true;
        }

        return false;
    }

    #endregion

    #region Get USER and GOAL Tape Count

    public int getUSERTapeCount()
    {
        return GlobalVarsMeasurementToolKit._Tapes.FindAll(s => s.Type == TapeType.USER).Count;
    }

    private int getGOALTapeCount()
    {
        return GlobalVarsMeasurementToolKit._Tapes.FindAll(s => s.Type == TapeType.GOAL).Count;
    }

    #endregion

    #region Get Individual Tape Index USER & GOAL.
    /// <summary>
    /// These index helpers return 0 when no tape of the type exists; real indices start at 1, so
    /// callers can treat 0 as none.
    /// </summary>
    private int getUSERTapeMaxIndex()
    {
        Tape tp = GlobalVarsMeasurementToolKit._Tapes.Where(rs => rs.Type == TapeType.USER).OrderByDescending(rs => rs.Index).FirstOrDefault();

        return tp == null ? 0 : tp.Index;
    }

    private int getUSERTapeMinIndex()
    {
        Tape tp = GlobalVarsMeasurementToolKit._Tapes.Where(rs => rs.Type == TapeType.USER).OrderBy(rs => rs.Index).FirstOrDefault();

        return tp == null ? 0 : tp.Index;
    }

    private int getGOALTapeMaxIndex()
    {
        Tape tp = GlobalVarsMeasurementToolKit._Tapes.Where(rs => rs.Type == TapeType.GOAL).OrderByDescending(rs => rs.Index).FirstOrDefault();

        return tp == null ? 0 : tp.Index;
    }

    private int getGOALTapeMinIndex()
    {
        Tape tp = GlobalVarsMeasurementToolKit._Tapes.Where(rs => rs.Type == TapeType.GOAL).OrderBy(rs => rs.Index).FirstOrDefault();

        return tp == null ? 0 : tp.Index;
    }
    #endregion

    /// <summary>
    /// Returns null when no tape matches; clearThisTape accepts that.
    /// </summary>
    private Tape getTapeByTypeIndex(TapeType type, int index)
    {
        return GlobalVarsMeasurementToolKit._Tapes.Find(s => s.Type == type && s.Index == index);
    }

    /// <summary>
    /// True only if the goal lies inside the heading cone, half of FOVRange on each side, and
    /// within MeasurementRadius.
    /// </summary>
    private bool IsGOALinFOV(Vector3 goalPos)
    {
        return Measurements.IsInFieldOfVision(robot.position, goalPos, Headingdir, FOVRange / 2) &&
               Measurements.Distance3D(robot.position, goalPos) <= MeasurementRadius;
    }

    private bool IsGOALinRadius(Vector3 goalPos)
    {
        return Measurements.Distance3D(robot.position, goalPos) <= MeasurementRadius;
    }

    /// <summary>
    /// Runs when the robot reaches the first waypoint. It drops the lowest-index USER tape with its
    /// waypoint, reattaches the next tape's start to the robot, and removes the first entry of the
    /// shared waypoint list to match. With tapes 1 and 2, tape 1 goes and tape 2 then runs from the
    /// robot to the second waypoint; indices are not renumbered.
    /// </summary>
    private void MoveCurrentWayPointNext()
    {
        int minIndex = getUSERTapeMinIndex();

        clearThisTape(getTapeByTypeIndex(TapeType.USER, minIndex));

        Tape tp = getTapeByTypeIndex(TapeType.USER, getUSERTapeMinIndex());

        if (tp != null)
        {
            tp.StartPoint = robot.gameObject;
        }

        GlobalVarsMeasurementToolKit._lstWaypoints.RemoveAt(0);
    }

    /// <summary>
    /// Used for negative angles; it sets the left icon and its offsets, and SetStickyLabelRight
    /// does the same for non-negative angles.
    /// </summary>
    private void SetStickyLabelLeft(GameObject label)
    {
        if (label != null)
        {
            label.GetComponent<GUIText>().pixelOffset = new Vector2(-90.0f, 50);
            label.GetComponent<GUITexture>().pixelInset = new Rect(300, 290, -695, -550);
            label.GetComponent<GUITexture>().texture = StickyLeftIcon;
        }
    }

    private void SetStickyLabelRight(GameObject label)
    {
        if (label != null)
        {
            label.GetComponent<GUIText>().pixelOffset = new Vector2(45.0f, 50);
            label.GetComponent<GUITexture>().pixelInset = new Rect(390, 290, -695, -550);
            label.GetComponent<GUITexture>().texture = StickyRightIcon;
        }
    }

    /// <summary>
    /// Subscribes ResetRobot to RobotLoaded, removing it first so that repeated calls leave one
    /// subscription, then applies an already-loaded robot at once.
    /// </summary>
    public void FindRobotForStartingWayPoint()
    {
        ChallengeManager ChallengeMngr = FindObjectOfType(typeof(ChallengeManager)) as ChallengeManager;
        if (ChallengeMngr != null)
        {
            ChallengeMngr.RobotLoaded -= ResetRobot;
            ChallengeMngr.RobotLoaded += ResetRobot;
            if (ChallengeMngr.currentRobot)
            {
                ResetRobot(ChallengeMngr.currentRobot.transform);
            }
        }

        if (!robot)
        {
            UnityEngine.Debug.Log("Missing Robot!");
            return;
        }
    }
}


/// <summary>
/// One drawn segment between StartPoint and EndPoint, with its label and line objects. Index orders
/// USER tapes along the chain from 1, and Name identifies GOAL tapes. For USER tapes WayPoints is
/// the shared waypoint list; for GOAL tapes it holds just the goal.
/// </summary>
public class Tape
{
    public string Name;
    public int Index;
    public TapeType Type;

    public GameObject Label;
    public GameObject LineSegment;
    public List<GameObject> WayPoints = new List<GameObject>();
    public GameObject StartPoint;
    public GameObject EndPoint;

    public Tape(string Name, int index, TapeType type, GameObject startingPoint, GameObject endPoint, List<GameObject> wayPoint, GameObject label, GameObject lineSegment)
    {
        this.Name = Name;
        this.Index = index;
        this.Type = type;
        this.WayPoints = wayPoint;
        this.Label = label;
        this.LineSegment = lineSegment;
        this.StartPoint = startingPoint;
        this.EndPoint = endPoint;
    }

}

/// <summary>
/// Camera-frustum visibility tests; they check bounds against the frustum planes only, not
/// occlusion.
/// </summary>
public static class RendererExtensions
{

    /// <summary>
    /// Uses renderer bounds if present, else collider bounds, else a zero-size box at the object's
    /// position, so objects with neither can still be tested.
    /// </summary>
    public static bool IsVisibleFrom(this GameObject go, Camera camera)
    {
        if (go.renderer)
        {
            return go.renderer.IsVisibleFrom(camera);
        }
        else if (go.collider)
        {
            return go.collider.IsVisibleFrom(camera);
        }
        else
        {
            return IsVisibleFrom(go.transform.position, camera);
        }
    }

    public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
    {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
        return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
    }

    public static bool IsVisibleFrom(this Collider collider, Camera camera)
    {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
        return GeometryUtility.TestPlanesAABB(planes, collider.bounds);
    }

    public static bool IsVisibleFrom(Vector3 point, Camera camera)
    {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
        return GeometryUtility.TestPlanesAABB(planes,new Bounds(point,Vector3.zero));
    }
}

/// <summary>
/// Static state shared by every Toolkit instance and across scenes: the tapes, the waypoint objects
/// and the on/off flag.
/// </summary>
public static class GlobalVarsMeasurementToolKit
{
    public static GameObject _RobotHeadingLine;
    public static bool _IsON = false;
    public static bool _IsCreatedAlready = false;

    public static List<Tape> _Tapes = new List<Tape>();
    public static List<GameObject> _lstWaypoints = new List<GameObject>();


    /// <summary>
    /// Restores the initial value of every field; Toolkit.Update calls it before destroying itself.
    /// </summary>
    public static void Reset()
    {
        _IsON = false;
        _RobotHeadingLine = null;
        _lstWaypoints.Clear();
        _Tapes.Clear();
        _IsCreatedAlready = false;
    }

}
