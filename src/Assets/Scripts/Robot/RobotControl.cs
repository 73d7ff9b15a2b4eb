/*
 * Manages a whole robot by caching its non-trigger colliders and the rigidbodies that carry its
 * joints. It offers bounds and intersection tests on those colliders, and turns physics or gravity
 * on and off for the root body and all joint bodies together. Activate and Deactivate broadcast
 * EnableRobot or DisableRobot down the hierarchy. RobotDevice subclasses and this class itself
 * receive that message, which keeps IsActive in step. Update compares the current platform with
 * the one recorded in Awake, and if it has changed it exits to the menu through ChallengeManager.
 */
using UnityEngine;
using System.Linq;

public class RobotControl : MonoBehaviour
{
    private TPlatformType activePlatform;

    private Collider[] colliders;
    private Rigidbody[] subbodies;

    private void Awake() {
        activePlatform = PlatformInfo.current.id;

        colliders = this.FindComponentsInDescendents<Collider>().Where(c => !c.isTrigger).ToArray();
        // Each entry is the rigidbody on the same object as a Joint.
        subbodies = this.FindComponentsInDescendents<Joint>().Select(j => j.rigidbody).ToArray();
    }

	private void Start() {
        // The robot starts active without any broadcast.
        IsActive = true;
	}

    public Bounds CalculateBounds() {
        if (colliders == null || colliders.Length == 0) {
            // for some mysterious reason, the array can't be found in tests
            colliders = this.FindComponentsInDescendents<Collider>().Where(c => !c.isTrigger).ToArray();
        }
        return colliders.Select(r => r.bounds).Encapsulate();
    }
    
    public bool IsIntersecting(Bounds b) {
        return colliders.Any(c => c.bounds.Intersects(b));
    }

    public void turnOnPhysics() {
        // If Awake found no bodies, the list is collected again here; the other three toggles use
        // the same guard.
        if (subbodies == null || subbodies.Length == 0) {
            subbodies = this.FindComponentsInDescendents<Joint>().Select(j => j.rigidbody).ToArray();
        }
        foreach (var body in subbodies) {
            body.isKinematic = false;
        }
        // The list holds only bodies that carry a Joint, so the root body is set here as well.
        rigidbody.isKinematic = false;
    }

    public void turnOffPhysics() {
        if (subbodies == null || subbodies.Length == 0) {
            subbodies = this.FindComponentsInDescendents<Joint>().Select(j => j.rigidbody).ToArray();
        }
        foreach (var body in subbodies) {
            body.isKinematic = true;
        }
        rigidbody.isKinematic = true;
    }

    public void turnOnGravity() {
        if (subbodies == null || subbodies.Length == 0) {
            subbodies = this.FindComponentsInDescendents<Joint>().Select(j => j.rigidbody).ToArray();
        }
        foreach (var body in subbodies) {
            body.useGravity = true;
        }
        rigidbody.useGravity = true;
    }

    public void turnOffGravity() {
        if (subbodies == null || subbodies.Length == 0) {
            subbodies = this.FindComponentsInDescendents<Joint>().Select(j => j.rigidbody).ToArray();
        }
        foreach (var body in subbodies) {
            body.useGravity = false;
        }
        rigidbody.useGravity = false;
    }

    private void Update() {
        // If the platform changes after load, the challenge exits to the menu; with no
        // ChallengeManager in the scene, nothing happens.
        if (activePlatform != PlatformInfo.current.id) {
            var cm = FindObjectOfType(typeof(ChallengeManager)) as ChallengeManager;
            if (cm != null) {
                cm.ExitToMenu();
            }
        }
    }

    public void Activate()
    {
        // DontRequireReceiver lets objects without a handler ignore the message; this object's
        // private EnableRobot also receives it and sets IsActive.
        BroadcastMessage("EnableRobot", SendMessageOptions.DontRequireReceiver);
    }
    
    public void Deactivate()
    {
        BroadcastMessage("DisableRobot", SendMessageOptions.DontRequireReceiver);
    }
    
    public bool IsActive { get; private set; }

    private void EnableRobot()
    {
        IsActive = true;
    }

    private void DisableRobot()
    {
        IsActive = false;
    }
}
