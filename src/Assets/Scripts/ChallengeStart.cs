/*
 * Spawns the current robot's model at a level's starting point. The parameterless overload takes
 * LevelInfo.currentStartingPoint, resolves it to a scene Transform, and passes its position and
 * rotation to the overload that instantiates RobotInfo.current.model.
 */
using UnityEngine;

public static class ChallengeStart {
    
    public static GameObject SpawnRobot() {
        return SpawnRobot(LevelInfo.currentStartingPoint);
    }
    
    public static GameObject SpawnRobot(LevelInfo.StartingPoint startPoint) {
        if (startPoint == null) {
            Debug.LogError("Start point has not been chosen");
        } else {
            Transform startPointTransform = FindStartingPointTransform(startPoint);
            if (startPointTransform == null) {
                Debug.LogError("Could not find start point " + startPoint.name);
            } else {
                Debug.Log("ChallengeStart SelectRobot startingPoint = " + startPoint.name);
                return SpawnRobot(startPointTransform);            
            }
        }    
        // Reached only when the point is unset or not found in the scene; the error is logged and
        // the robot still spawns at the world origin with identity rotation.
        return SpawnRobot(Vector3.zero, Quaternion.identity);
    }
    
    public static GameObject SpawnRobot(Transform startPoint) {
        return SpawnRobot(startPoint.position, startPoint.rotation);
    }
    
    public static GameObject SpawnRobot(Vector3 position, Quaternion rotation) {        
        Debug.Log("Spawning " + RobotInfo.current.name);        
        GameObject player = (GameObject)GameObject.Instantiate(RobotInfo.current.model.Load(), position, rotation);				             
        return player;
    }
    
    public static Transform FindStartingPointTransform(LevelInfo.StartingPoint sp) {
        if (sp == null) {
            return null;
        }
        GameObject startingPoint = GameObject.Find(sp.name);
        if (startingPoint == null) {
            return null;
        }
        // A StartPoint component, if present, picks the transform from the robot model's own
        // transform; otherwise the named object's transform is used as is.
        StartPoint sptag = startingPoint.GetComponent<StartPoint>();
        if (sptag == null) {
            return startingPoint.transform;
        }
        return sptag.GetRobotTransform(RobotInfo.current.model.Load().transform);
    }
}
