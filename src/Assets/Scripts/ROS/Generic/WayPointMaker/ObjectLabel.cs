using UnityEngine;

// Keeps its GUIText at the place where cameraToUse sees the target
[RequireComponent(typeof(GUIText))]
public class ObjectLabel : MonoBehaviour
{
    public Transform target;
    public Camera cameraToUse;

    void Update()
    {
        if (target)
        {
            transform.position = cameraToUse.WorldToViewportPoint(target.position);
        }
    }
}
