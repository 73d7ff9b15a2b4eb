/*
 * Casts a horizontal fan of rays from the sensor and yields one hit per ray, with misses clamped
 * to maxDistance. InitRays builds the fan from numRays and beamWidth, either at Init or on demand
 * for gizmos. GetReading, DrawViz and the editor gizmo all walk that fan and treat a distance
 * below maxDistance as a hit.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ProximitySensor : RobotSensor {
    private Vector3[] rays;

	public float maxDistance = 1.0f;
	public float beamWidth = 50; // horizontal diameter of beam
	public int numRays = 40;
    
	protected override void Init(int channelIndex) {
		base.Init(channelIndex);
		InitRays();
	}

	private void InitRays() {
		rays = new Vector3[numRays];
		for (int i = 0; i < numRays; i++) {
			// Rays are spread evenly about local up from -beamWidth/2 to +beamWidth/2 degrees: 50°
			// with 40 rays gives steps of about 1.28°, from -25° to +25°.
			var angle = i * (beamWidth / (numRays - 1)) - (beamWidth / 2);
			var rot = Quaternion.AngleAxis(angle, Vector3.up);
			rays[i] = rot * Vector3.forward;
		}
	}

    protected IEnumerable<RaycastHit> GetReading() {
		foreach (var r in rays) {
			// Directions are stored locally and turned into world space on each reading, so the
			// fan follows the sensor's rotation.
			var ray = new Ray(transform.position, transform.TransformDirection(r));
			RaycastHit hit;
			if (!Physics.Raycast(ray, out hit, maxDistance)) {
				// A miss reports exactly maxDistance and an end point at the far end of the ray,
				// which lets callers tell it apart by testing distance < maxDistance.
				hit.distance = maxDistance;
				hit.point = ray.origin + ray.direction * maxDistance; 
			}
			yield return hit;
		}          
    }
    
    public void DrawViz(SensorViz graphics) {
	    var badHits = new List<IEnumerable<Vector3>>(numRays);
	    var goodHits = new List<IEnumerable<Vector3>>(numRays);
	    
	    foreach (var hit in GetReading()) {
		    if (hit.distance < maxDistance) {
		    	goodHits.Add(new[] {transform.position, hit.point});
		    }
		    else {
			    badHits.Add(new[] {transform.position, hit.point});
		    }
	    }
	    
	    graphics.DrawLines(goodHits, Color.blue, 0.005f);
	    // Misses are drawn in the same blue at quarter alpha.
	    graphics.DrawLines(badHits, new Color(0, 0, 1, 0.25f), 0.005f);
    }

    private void OnDrawGizmosSelected () {
		if (rays == null)
			InitRays();

	    // Get readings and draw rays
		foreach (var hit in GetReading()) {
			if (hit.distance < maxDistance) {
				// Closer hits are drawn redder: a hit at 0.25 of maxDistance lerps 0.75 of the way
				// from yellow to red.
				Gizmos.color = Color.Lerp(Color.yellow, Color.red, 1 - (hit.distance / maxDistance));
            }
			else {
				Gizmos.color = Color.white;
			}
			Gizmos.DrawLine(transform.position, hit.point);
		}
	}
}
