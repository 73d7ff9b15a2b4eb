using UnityEngine;

// A start point of the field: a robot starts on it with its chassis centred on this point and resting at its height
public class StartPoint : MonoBehaviour {
    public Transform GetRobotTransform(Transform model) {
        Transform place = transform.Find("Robot Start");
        if (place == null) {
            place = new GameObject("Robot Start").transform;
            place.parent = transform;
        }
        Bounds chassis = model.gameObject.CalculateColliderBounds();
        Vector3 pivot = model.position - chassis.center;
        pivot.y = model.position.y - chassis.min.y;
        Vector3 offset = transform.rotation * Quaternion.Inverse(model.rotation) * new Vector3(pivot.x, 0, pivot.z);
        place.position = transform.position + offset + Vector3.up * pivot.y;
        place.rotation = transform.rotation;
        return place;
    }
}
