using System.Collections.Generic;
using UnityEngine;

// A trigger or obstacle that tells the robot's colliders from the rest. It keeps the robot colliders
// that are inside, so a collider that enters or leaves counts once however often one event asks.
public class RobotCollisionBehaviour : MonoBehaviour {
    private HashSet<Collider> robotColliders = new HashSet<Collider>();
    private bool touched;

    // A collider is the robot's when it or one of its ancestors holds RobotControl
    protected bool IsRobotCollision(Collider c) {
        return c.FindComponentInAncestors<RobotControl>() != null;
    }

    protected bool CollisionEnterIsRobot(Collider c) {
        if (!IsRobotCollision(c)) {
            return false;
        }
        robotColliders.Add(c);
        return true;
    }

    // The robot's first collider came in
    protected bool CollisionEnterIsBeginRobot(Collider c) {
        return CollisionEnterIsRobot(c) && InsideCount() == 1;
    }

    protected bool CollisionExitIsRobot(Collider c) {
        if (!IsRobotCollision(c)) {
            return false;
        }
        robotColliders.Remove(c);
        return true;
    }

    // The robot's last collider left
    protected bool CollisionExitIsEndRobot(Collider c) {
        return CollisionExitIsRobot(c) && InsideCount() == 0;
    }

    protected bool HasRobotCollision() {
        return InsideCount() > 0;
    }

    // True only the first time the robot touches this
    protected bool IsFirstRobotCollision(Collider c) {
        if (touched || !IsRobotCollision(c)) {
            return false;
        }
        touched = true;
        return true;
    }

    // A destroyed robot (reset or replaced) never sends its exits
    private int InsideCount() {
        robotColliders.RemoveWhere(c => c == null);
        return robotColliders.Count;
    }
}
