/*
 * Once, in Awake, moves the camera to the red or blue driver-station transform that matches
 * LevelInfo.TeamColor.
 */
using UnityEngine;

public class DriverCamera : MonoBehaviour 
{

  public Transform redPosition;
  public Transform bluePosition;

  void Awake()
  {
    switch (LevelInfo.TeamColor)
    {
    case AllianceColor.Red:
      // If that transform is unassigned, or the color matches neither case, the camera stays where
      // the scene placed it.
      if (redPosition) 
      {
        transform.position = redPosition.position;
        transform.rotation = redPosition.rotation;
      }
      break;
    case AllianceColor.Blue:
      if (bluePosition) 
      {
        this.transform.position = bluePosition.position;
        this.transform.rotation = bluePosition.rotation;
      }
      break;
    }
  }
}
