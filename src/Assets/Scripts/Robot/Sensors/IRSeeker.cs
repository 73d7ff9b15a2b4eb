/*
 * Simulates an IR seeker by checking every object tagged "IR Emitter" on each run and keeping
 * those within range, inside a 240 degree field and with a clear line of sight. Each visible
 * beacon adds strength to nine bearing bins spread across the field. The strongest bin and five of
 * the bins are written to the handler, and the seen and blocked sight lines are kept for DrawViz
 * and the editor gizmos.
 */
using System.Collections.Generic;
using System.Linq;
using BinderMessages;
using UnityEngine;

public class IRSeeker : RobotSensor {
	// Parameters
	private const float maxDistance = 2.6f; // maximum reliable distance of the sensor
	private const float fieldOfView = 240f;
	private const float bleedAngle = 60f;
	private const int numDirections = 9;
	
	private BinderData.IRSeeker handler;

	/// <summary>
	/// Each entry is a two-point line: sensor to source when seen, hit point to source when
	/// blocked.
	/// </summary>
	private List<IEnumerable<Vector3>> seenBeacons = new List<IEnumerable<Vector3>>();
	private List<IEnumerable<Vector3>> occlusions = new List<IEnumerable<Vector3>>();

	protected override BinderData.Sensor Handler {
		get { return handler; }
	}

	protected override void Init(int channelIndex) {
		handler = new BinderData.IRSeeker(channelIndex);
		base.Init(channelIndex);
	}

    protected override void RunSensor() {
		float[] strengths = new float[numDirections];
		
	    seenBeacons.Clear();
		occlusions.Clear();
		
        GameObject[] sources = GameObject.FindGameObjectsWithTag("IR Emitter");

        foreach (var source in sources) {
            // Check distance
            var distance = Vector3.Distance(source.transform.position, transform.position);
            if (distance > maxDistance)
                continue;

		    // Check angle within sensor's field of view                
			var angle =  VectorHelper.Angle(transform.forward, source.transform.position - transform.position, Vector3.up);
			if (Mathf.Abs(angle) > fieldOfView / 2)
				continue;
				
			// Check that line of sight is not occluded
			RaycastHit hit;
			if (Physics.Linecast(source.transform.position, transform.position, out hit)
			    && !hit.collider.transform.IsChildOf(transform)) {
				occlusions.Add(new[] { hit.point, source.transform.position });
			}
			else {
				seenBeacons.Add(new[] { transform.position, source.transform.position });

				// Falls off with squared distance: at 1.3 m proximity is 1 - 0.25 = 0.75.
				var proximity = Mathf.Lerp(1, 0, Math2.Square(distance / maxDistance));
				for (var i = 0; i < numDirections; i++) {
					// Bin centres run from about -106.7 to 106.7 degrees in 26.7 degree steps,
					// with bin 4 at 0.
					var bearing = fieldOfView * ((i + 0.5f) / numDirections - 0.5f);
					// Lerp clamps, so a bin more than 60 degrees off adds nothing; a beacon dead
					// ahead at proximity 0.75 gives bin 4 0.75, bins 3 and 5 about 0.42, and bins
					// 2 and 6 about 0.08.
					strengths[i] += Mathf.Lerp(proximity, 0, Mathf.Abs(bearing - angle) / bleedAngle);
				}
			}
        }
		
		// Blocked lines are kept only when nothing is seen, and then only the one whose source is
		// nearest.
		if (seenBeacons.Any()) {
			occlusions.Clear();
        }
        else if (occlusions.Any()) {
	        var closest = occlusions.MinBy(hit => Vector3.Distance(hit.ElementAt(1), transform.position));
	        occlusions.Clear();
	        occlusions.Add(closest);
        }
        
        // Bins are reported as 1 to 9, leaving 0 for no beacon; the dead-ahead example gives 5.
        handler.Direction.Value = seenBeacons.Any() ? strengths.MaxIndex() + 1 : 0;

		// Several beacons can add up past 1, so each strength is clamped before it is scaled to
		// 0..255.
		handler.Strength1.Value = (int) (Mathf.Clamp01(strengths[0]) * 255); // 7 o'clock, left side closest to center
		handler.Strength2.Value = (int) (Mathf.Clamp01(strengths[2]) * 255); // 9 o'clock, left side outer
		handler.Strength3.Value = (int) (Mathf.Clamp01(strengths[4]) * 255); // 12 o'clock
		handler.Strength4.Value = (int) (Mathf.Clamp01(strengths[6]) * 255); // 3 o'clock, right side outer
		handler.Strength5.Value = (int) (Mathf.Clamp01(strengths[8]) * 255); // 5 o'clock, right side closest to center
    }

    public void DrawViz(SensorViz graphics) {
		graphics.DrawLines(seenBeacons, new Color(1, 0, 0.3f, 1), 0.005f);
		graphics.DrawLines(occlusions, new Color(1, 0, 0.3f, 0.4f), 0.005f);
    }

    private void OnDrawGizmosSelected() {
		foreach (var hit in seenBeacons) {
            Gizmos.color = Color.Lerp(Color.magenta, Color.blue, Vector3.Distance(hit.ElementAt(0), hit.ElementAt(1)) / maxDistance);
            Gizmos.DrawLine(hit.ElementAt(0), hit.ElementAt(1));
        }
        foreach (var hit in occlusions) {
            Gizmos.color = Color.grey;
            Gizmos.DrawLine(transform.position, hit.ElementAt(0));
            Gizmos.color = Color.black;
            Gizmos.DrawLine(hit.ElementAt(0), hit.ElementAt(1));
        }
    }
}
