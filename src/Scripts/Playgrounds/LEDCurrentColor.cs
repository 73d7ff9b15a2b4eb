/*
 * Tracks the loaded robot's touch LED color and turns it into a color name that other scripts read
 * through SendColor. When the challenge manager reports a robot load, the LED is found on that
 * robot. Each frame, the LED material's color text is looked up in a fixed table.
 */
using UnityEngine;
using System.Collections.Generic;		

public class LEDCurrentColor : MonoBehaviour
{
		
		ChallengeManager mc;
		RGB_LED touchLED;
		Transform robot;
		string incomingColor;
		string sendColor;
		/// <summary>
		/// Keys are the exact text that Color.ToString() produces, so a lookup hits only on an
		/// exact match.
		/// </summary>
		Dictionary<string , string > colorValue = new Dictionary<string, string >( );
		
		void Awake ()
		{
				colorValue.Add ("RGBA(0.875, 0.375, 0.626, 1.000)", "redViolet");
				colorValue.Add ("RGBA(0.875, 0.375, 0.375, 1.000)", "red");
				colorValue.Add ("RGBA(0.875, 0.587, 0.375, 1.000)", "darkOrange");
				colorValue.Add ("RGBA(0.875, 0.712, 0.375, 1.000)", "orange");
				colorValue.Add ("RGBA(0.875, 0.800, 0.375, 1.000)", "darkYellow");
				colorValue.Add ("RGBA(0.875, 0.875, 0.375, 1.000)", "yellow");
				colorValue.Add ("RGBA(0.626, 0.875, 0.375, 1.000)", "limeGreen");
				colorValue.Add ("RGBA(0.375, 0.875, 0.375, 1.000)", "green");
				colorValue.Add ("RGBA(0.375, 0.875, 0.750, 1.000)", "blueGreen");
				colorValue.Add ("RGBA(0.375, 0.650, 0.875, 1.000)", "blue");
				colorValue.Add ("RGBA(0.375, 0.375, 0.875, 1.000)", "darkBlue");
				colorValue.Add ("RGBA(0.875, 0.375, 0.875, 1.000)", "violet");
				colorValue.Add ("RGBA(0.375, 0.375, 0.375, 1.000)", "none");
				ChallengeManager mc = (ChallengeManager)FindObjectOfType (typeof(ChallengeManager));
				// This subscription is what connects the LED, because touchLED is set only inside
				// OnRobotLoad.
				if (mc != null)
						mc.RobotLoaded += OnRobotLoad;	
		}
		
		void OnRobotLoad ( Transform robot )
		{
				this.robot = robot;
				touchLED = this.robot.GetComponentInChildren<RGB_LED> ();
		}
		
		// Update is called once per frame
		void Update ()
		{
				incomingColor = touchLED.ledRenderer.material.color.ToString ();
				// A color not in the table leaves sendColor at its last known name.
				if (colorValue.ContainsKey (incomingColor)) {						
						sendColor = colorValue [incomingColor];
				}
		}
	public string SendColor(){
		// This returns null until a listed color has been seen.
		return sendColor;
	}
}
