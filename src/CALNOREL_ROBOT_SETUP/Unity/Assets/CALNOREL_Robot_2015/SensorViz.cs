/*
 * Draws sensor visualizations for the loaded robot each frame. Each Update hides the compass,
 * resets the line slot counter and broadcasts DrawViz to the robot. The receivers call DrawLines
 * and SetCompassDisplay back during that broadcast. Each DrawLines call gets its own pooled
 * LineMesh, which builds a ribbon mesh facing the camera and queues it for that frame only.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class SensorViz : MonoBehaviour 
{
  private Transform robot;
  private List<LineMesh> lineMeshes;
  private int lineIndex;
  /// <summary>
  /// Center of the robot's bounds in the robot's local space, so the point moves with the robot.
  /// </summary>
  private Vector3 offset = Vector3.zero;

  public Material lineMaterial;

  public GameObject compassDisplay;
  private GameObject compassDisplayInstance;

  void Awake()
  {
    ChallengeManager manager = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
    if(manager != null) 
    {
      manager.RobotLoaded += OnRobotLoad;
      if(manager.currentRobot)
      {
        // Handles a robot that loaded before this Awake ran, since its RobotLoaded event has
        // already fired.
        OnRobotLoad(manager.currentRobot.transform);
      }  
    }

    lineMeshes = new List<LineMesh>();
  }

  void OnDisable()
  {
    if (compassDisplayInstance)
    {
      compassDisplayInstance.SetActive(false);
    }
  }

  void OnRobotLoad(Transform robot)
  {
    this.robot = robot;
    this.offset = robot.InverseTransformPoint(robot.GetComponent<RobotControl>().CalculateBounds().center);
  }

  public void SetCompassDisplay(float relativeHeading)
  {
    if (!compassDisplayInstance)
    {
      compassDisplayInstance = (GameObject)Instantiate(compassDisplay);
      compassDisplayInstance.transform.rotation = Quaternion.FromToRotation(Vector3.forward, Vector3.down);
    }
    compassDisplayInstance.SetActive(true);

    Vector3 pos = robot.TransformPoint(offset);
    pos.y++;
    compassDisplayInstance.transform.position = pos;
      
    // Rotates by the heading about world up, on top of the part of the robot's rotation that
    // VectorHelper.AlignedComponent keeps for the up axis; the compass sits one unit above the
    // robot's center.
    compassDisplayInstance.transform.rotation = Quaternion.AngleAxis(relativeHeading, Vector3.up) *
      VectorHelper.AlignedComponent(robot.rotation, Vector3.up);
  }

  public void DrawLines(IEnumerable<IEnumerable<Vector3>> lines, Color color, float lineWidth = 0.005f)
  {
    // Slots are reused across frames, so a new LineMesh is added only when this frame makes more
    // calls than any earlier frame did.
    if (lineIndex >= lineMeshes.Count)
    {
      lineMeshes.Add(new LineMesh(lineMaterial));
    }

    lineMeshes[lineIndex].DrawLines(lines, Camera.main, color, lineWidth);

    lineIndex++;
  }

  void Update()
  {
    // Hidden first, so the compass stays visible only in frames where a receiver calls
    // SetCompassDisplay.
    if (compassDisplayInstance)
    {
      compassDisplayInstance.SetActive(false);
    }

    lineIndex = 0;
    if (robot)
    {
      robot.BroadcastMessage("DrawViz", this, SendMessageOptions.DontRequireReceiver);
    }
  }
}

/// <summary>
/// Keeps its own copy of the material, so setting the color of one slot leaves the shared
/// lineMaterial unchanged.
/// </summary>
public class LineMesh
{
  Mesh mesh;
  Material mat;

  public LineMesh(Material lineMaterial)
  {
    mesh = new Mesh();
    mat = new Material(lineMaterial);
  }

  public void DrawLines(IEnumerable<IEnumerable<Vector3>> lines, Camera camera, Color color, float lineWidth)
  {
    mat.color = color;
    // Two vertices per point and six indices per segment: a 3-point line gives 6 vertices and 12
    // indices.
    Vector3[] vertices = new Vector3[lines.Sum(l => l.Count()) * 2];
    Vector2[] uvs = new Vector2[vertices.Length];
    int[] triangles = new int[lines.Sum(l => l.Count() - 1) * 2 * 3];

    int vertexIndex = 0;
    int triangleIndex = 0;

    lineWidth /= 2;

    foreach (IEnumerable<Vector3> line in lines)
    {
      for (int i = 0; i < line.Count(); i++)
      {
        Vector3 point = line.ElementAt(i);
        Vector3 cameraDir = camera.ViewportPointToRay(camera.WorldToViewportPoint(point)).direction;
        Vector3 lineDir;
        if (i == 0)
        {
          lineDir = line.ElementAt(i + 1) - point;
        }
        else if (i == line.Count() - 1)
        {
          lineDir = point - line.ElementAt(i - 1);
        }
        else
        {
          lineDir = line.ElementAt(i + 1) - line.ElementAt(i - 1);
        }

        // This vector is perpendicular to both the line and the view ray, so the ribbon widens
        // across the screen and faces the camera.
        Vector3 perpDir = Vector3.Cross(lineDir, cameraDir);
        perpDir.Normalize();
        perpDir *= lineWidth;

        vertices[vertexIndex] = point + perpDir;
        uvs[vertexIndex] = new Vector2((float)i / (line.Count() - 1), 1);
        vertexIndex++;

        vertices[vertexIndex] = point - perpDir;
        uvs[vertexIndex] = new Vector2((float)i / (line.Count() - 1), 0);
        vertexIndex++;

        if (i > 0)
        {
          // Builds the quad between the previous point's vertex pair and this point's pair, split
          // into two triangles.
          triangles[triangleIndex++] = vertexIndex - 4;
          triangles[triangleIndex++] = vertexIndex - 3;
          triangles[triangleIndex++] = vertexIndex - 2;
          triangles[triangleIndex++] = vertexIndex - 3;
          triangles[triangleIndex++] = vertexIndex - 1;
          triangles[triangleIndex++] = vertexIndex - 2;
        }
      }
    }

    if (triangleIndex != triangles.Length)
    {
      Debug.LogWarning("Triangle count mismatch");
    }

    if (vertexIndex != vertices.Length)
    {
      Debug.LogWarning("Vertex count mismatch");
    }

    mesh.Clear();
    mesh.vertices = vertices;
    mesh.uv = uvs;
    mesh.triangles = triangles;

    mesh.RecalculateBounds();
    mesh.RecalculateNormals();

    // The vertices are already in world space, hence the identity matrix; DrawMesh queues the mesh
    // for this frame only.
    Graphics.DrawMesh(mesh, Matrix4x4.identity, mat, 0, camera);
  }
}
