using UnityEngine;

public class Autoloader : MonoBehaviour
{
	/// <summary>
	/// Distance from gun at which the current segment is released.
	/// </summary>
	const float RELEASE_PROXIMITY = .10f;
	
	/// <summary>
	/// Distance from gun beyond which a new segment is created. Should be greater than RELEASE_PROXIMITY.
	/// </summary>
	const float RESPAWN_PROXIMITY = .35f;

	public GameObject prefab;
	public int segmentCount = 7;
	
	GameObject currentSegment;

	void Update ()
	{
		if (currentSegment) {
			Vector3 displacement = currentSegment.transform.position - transform.position;
			displacement.y = 0;
			
			if (!currentSegment.GetComponent<HeldObject>().owner && displacement.magnitude < RELEASE_PROXIMITY) {
				currentSegment.transform.position = transform.position;
				currentSegment.transform.rotation = transform.rotation;
				currentSegment.rigidbody.velocity = Vector3.zero;
				return;
			}
			 else if (currentSegment.GetComponent<HeldObject>().owner && displacement.magnitude < RESPAWN_PROXIMITY) {
				return;
			}
		}
		
		if (segmentCount > 0) {
			currentSegment = (GameObject)Object.Instantiate(prefab, transform.position, transform.rotation);
			segmentCount--;
		}

		else {
			currentSegment = null;
		}
	}
}
