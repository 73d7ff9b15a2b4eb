/*
 * Shows a rotating preview of the selected robot beside a scrollable list of its motor and sensor
 * ports. When the robot or platform changes, Update spawns a deactivated, physics-free copy,
 * builds port labels for connected devices, places arrows on active joints and fits the orbit
 * camera to the model's bounds. Once the pointer is idle, the camera turns on its own. OnGUI draws
 * the list and marks the hovered device on screen.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;

public class RobotPreview : MonoBehaviour
{
	public float distanceScale = 1.25f;
    public float cameraAngle = 30f;
	public float rotationSpeed = 40;
	
    public MouseOrbitImproved previewCamera;

    public bool inGameCamera, showPorts = true;

	public GUISkin skin;
	public GUIStyle backgroundStyle, anatomyTextStyle;
	public Texture2D anatomyHighlight;

    public GameObject forwardArrow, backwardArrow, doubleArrow;
	public Texture2D rotateOverlay;
	public Rect rotateOverlayRect;
		
	private GameObject currentRobot;
	private string currentRobotType;
	private TPlatformType currentPlatform;
	
	private Vector2 scroll = Vector2.zero;
	
	private class DeviceInfo
	{
		public string text;
		public Vector3 position;
		public int order;
	}
	
	private DeviceInfo[] infos = new DeviceInfo[0];
	private List<GameObject> arrows = new List<GameObject>();
	
	public Rect rect;
	private float hoverTime = float.MinValue;
	public float hoverDelay = 2;
	
	private void Update() {
		if (!Input.GetMouseButton(0)) {
			// With the button up, orbiting is enabled only while the pointer is inside the
			// camera's viewport; during a press the state is left as it is, so a drag can continue
			// outside it.
			previewCamera.enabled = previewCamera.camera.pixelRect.Contains(Input.mousePosition);
		}
		
		if (currentRobotType != RobotInfo.current.name || currentPlatform != PlatformInfo.current.id) {
			currentRobotType = RobotInfo.current.name;
			currentPlatform = PlatformInfo.current.id;
			if (currentRobot != null) Destroy(currentRobot);
			
			arrows.ForEach(Destroy);
			arrows.Clear();
			
			GameObject robotModel = RobotInfo.current.model.Load();
			Bounds bounds = robotModel.CalculateBounds();
			// The copy is shifted by the negated bounds centre; the in-game variant also drops it
			// by one unit.
			if (!inGameCamera) {
				currentRobot = (GameObject) Instantiate(
					robotModel,
					-bounds.center,
					Quaternion.identity
				);
			} else {
				currentRobot = (GameObject) Instantiate(
					robotModel,
					-bounds.center - Vector3.up,
					Quaternion.identity
				);
			}

			currentRobot.GetComponent<RobotControl>().Deactivate();
			currentRobot.GetComponent<RobotControl>().turnOffPhysics();
			
			var motorPorts = PlatformInfo.current.ports.Where(p => p.type == RobotInfo.Device.Type.motor).ToArray();
			var motorsInfoEnum = currentRobot.FindComponentsInDescendents<RobotMotor>()
				.Select(m => {
					RobotInfo.Motor info = RobotInfo.current.motors.Lookup(m.name);
					if (info == null) return null;
				
					RobotInfo.Device.Connection conn = info.connections.FirstOrDefault(s => s.platform == PlatformInfo.current.id);
					if (conn == null) return null;
				
					PlatformInfo .Port port = motorPorts.Lookup(conn.port);
					if (port == null) return null;
					return new DeviceInfo { text = m.name + ": " + port.desc, position = m.transform.position, order = port.binderChannel };
				}).Where(di => di != null).OrderBy(di => di.order);
				
			var sensorPorts = PlatformInfo.current.ports.Where(p => p.type == RobotInfo.Device.Type.sensor);
			var sensorsInfoEnum = currentRobot.FindComponentsInDescendents<RobotSensor>()
				.Select(s => {
					RobotInfo.Sensor info = RobotInfo.current.sensors.Lookup(s.name);
					if (info == null) return null;
				
					RobotInfo.Device.Connection conn = info.connections.FirstOrDefault(c => c.platform == PlatformInfo.current.id);
					if (conn == null) return null;
				
					PlatformInfo .Port port = sensorPorts.Lookup(conn.port);
					if (port == null) return null;
					return new DeviceInfo { text = s.name + ": " + port.desc, position = s.transform.position, order = port.binderChannel };
				}).Where(di => di != null).OrderBy(d => d.order);
				
			// Motors come first, then sensors, each group ordered by binder channel.
			infos = motorsInfoEnum.Concat(sensorsInfoEnum).ToArray();
			
			// Only active joints with a non-zero axis get an arrow, turned from forward onto the
			// joint's world axis.
			foreach (var j in currentRobot.FindComponentsInDescendents<RobotJoint>().Where(j => j.gameObject.activeInHierarchy)) {
				if (j.Axis != Vector3.zero) {
					Vector3 axis = j.transform.rotation * j.Axis;
					
					GameObject arrowProto;
					switch (j.JointType) {
					case RobotJoint.Type.Rotational: default:
						// For rotational joints the arrow follows the sign of the cs value that
						// MaxBy picks with Mathf.Abs; a positive value chooses forwardArrow.
						var cs = new [] { Vector3.Cross(Vector3.forward, axis).y, Vector3.Cross(Vector3.right, axis).y, Vector3.Cross(Vector3.right, axis).z };
						var cw = cs.MaxBy(Mathf.Abs);
						if (cw > 0) {
							arrowProto = forwardArrow;
						} else {
							arrowProto = backwardArrow;
						}
						break;
					case RobotJoint.Type.Prismatic: arrowProto = doubleArrow; break;
					}
					if (arrowProto) {
						GameObject arrow = (GameObject) GameObject.Instantiate(arrowProto, j.transform.position, Quaternion.FromToRotation(Vector3.forward, axis));
						arrow.name += " (" + j.name + ")";
						arrows.Add(arrow);
					}
				}
			}
			
			bounds.center = Vector3.zero;
			previewCamera.Target = transform;
			// The distance is the bounds diagonal times distanceScale: a size of (0.3, 0.2, 0.4)
			// gives 0.54 × 1.25 ≈ 0.67, and equal min and max lock the zoom.
			previewCamera.distance = bounds.size.magnitude * distanceScale;
			previewCamera.distanceMin = previewCamera.distance;
			previewCamera.distanceMax = previewCamera.distance;
			previewCamera.enabled = true;
			scroll = Vector2.zero;
		}
		
		// Dragging, or pointing at the list or the viewport, restarts the idle timer. After
		// hoverDelay idle seconds the camera turns rotationSpeed degrees per second and eases its
		// pitch toward cameraAngle. hoverTime starts at float.MinValue, so rotation runs from the
		// start.
		if (previewCamera.enabled && Input.GetMouseButton(0)) {
			hoverTime = Time.time;
		} else if (Time.time > hoverTime + hoverDelay) {
			previewCamera.x += Time.deltaTime * rotationSpeed;
			previewCamera.y = Mathf.MoveTowardsAngle(previewCamera.y, cameraAngle, rotationSpeed * Time.deltaTime);
			previewCamera.LateUpdate();
		} else if (rect.Contains(GUIUtility2.ScreenToGUIPoint(Input.mousePosition)) || previewCamera.camera.pixelRect.Contains(Input.mousePosition)) {
			hoverTime = Time.time;
		}
	}
	
	private void OnGUI() {
		GUI.enabled = !MenuNavigation.bDrawAchievementWindow;
		GUI.depth = -5;
		GUI.skin = skin;
		
		Vector3? highlighted = null;
		
		GUILayout.BeginArea(rect, backgroundStyle);
		// While the achievement window is drawn, the port list is hidden and GUI controls are
		// disabled.
		if (!MenuNavigation.bDrawAchievementWindow && showPorts) {
			scroll = GUILayout.BeginScrollView(scroll);
			GUILayout.FlexibleSpace();
			foreach (var deviceInfo in infos) {
				GUILayout.Label(deviceInfo.text, anatomyTextStyle);
				// hotControl 0 means no control is being dragged, so hover highlighting pauses
				// during a drag.
				if (GUIUtility.hotControl == 0) {
					if (GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition)) {
						highlighted = deviceInfo.position;
					}
				}
			}
			GUILayout.FlexibleSpace();
		    GUILayout.EndScrollView();
		}
		GUILayout.EndArea();
		
		if (previewCamera.enabled) {
			GUI.Label(rotateOverlayRect, rotateOverlay);
		}
		
		if (highlighted.HasValue) {
			// The device's world position is converted to screen and then GUI coordinates, and the
			// highlight texture is centred on that point.
			Vector3 coords = previewCamera.camera.WorldToScreenPoint(highlighted.Value).ScreenToGUIPoint();
			coords = UnityEngine.GUIUtility.ScreenToGUIPoint(coords);
			GUI.Label(
				new Rect(
					coords.x - anatomyHighlight.width / 2,
					coords.y - anatomyHighlight.height / 2,
					anatomyHighlight.width,
					anatomyHighlight.height
				),
				anatomyHighlight,
				GUIStyle.none
			);
		}
	}
	
	void OnEnable() {
		// In in-game camera mode, the preview copy is shown and hidden along with this component.
		if (inGameCamera && currentRobot != null) currentRobot.active = true;
	}
	
	void OnDisable() {
		if (inGameCamera && currentRobot != null) currentRobot.active = false;
	}
}
