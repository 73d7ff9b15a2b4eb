// Stand-in for Unity's Camera: perspective projection from its transform, and Render() into its target texture
// by casting a ray per pixel at the bounds of the enabled renderers.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// Unity's default clip planes
		internal const float nearClipPlane = 0.3f;
		internal const float farClipPlane = 1000;

		public float fieldOfView = 60;
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled)
						return c;
				}
				return null;
			}
		}

		// In pixels of the target texture, else of the screen; origin bottom left.
		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
		}

		// Half extents of the view at distance 1 along the camera's forward axis.
		Vector2 HalfView()
		{
			Rect p = pixelRect;
			float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector2(t * p.width / p.height, t);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfView();
			return new Vector3(0.5f + local.x / (local.z * half.x) / 2, 0.5f + local.y / (local.z * half.y) / 2, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect p = pixelRect;
			return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
		}

		// The point at viewport (x, y) and distance z along the camera's forward axis.
		internal Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfView();
			Vector3 local = new Vector3((position.x - 0.5f) * 2 * half.x, (position.y - 0.5f) * 2 * half.y, 1) * position.z;
			return transform.position + transform.rotation * local;
		}

		// Rays start at the camera's position.
		public Ray ViewportPointToRay(Vector3 position)
		{
			return new Ray(transform.position, ViewportToWorldPoint(new Vector3(position.x, position.y, 1)) - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Rect p = pixelRect;
			return ViewportPointToRay(new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, 0));
		}

		// Each pixel of the camera's rect in the target takes the material colour of the nearest renderer
		// whose bounds its ray meets from outside, else the background colour.
		public void Render()
		{
			if (targetTexture == null)
				return;
			List<Renderer> renderers = new List<Renderer>();
			List<Bounds> bounds = new List<Bounds>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Renderer)))
			{
				Renderer r = (Renderer)o;
				if (r.enabled)
				{
					renderers.Add(r);
					bounds.Add(r.bounds);
				}
			}
			Rect p = pixelRect;
			for (int y = (int)p.y; y < (int)p.yMax; y++)
				for (int x = (int)p.x; x < (int)p.xMax; x++)
					targetTexture.pixels[y * targetTexture.width + x] = Trace(ScreenPointToRay(new Vector3(x + 0.5f, y + 0.5f, 0)), renderers, bounds);
		}

		Color Trace(Ray ray, List<Renderer> renderers, List<Bounds> bounds)
		{
			Color color = backgroundColor;
			float nearest = farClipPlane;
			for (int i = 0; i < renderers.Count; i++)
			{
				float d;
				if (!bounds[i].Contains(ray.origin) && bounds[i].IntersectRay(ray, out d) && d < nearest)
				{
					nearest = d;
					color = renderers[i].material.color;
				}
			}
			return color;
		}
	}
}
