// Stand-in for Unity's Physics, plain: rays hit the nearest collider's world bounds, and each fixed step
// moves joints and bodies, then sends OnTrigger/OnCollision Enter and Exit for bounds that start or stop overlapping.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		// Everything but layer 2, "Ignore Raycast".
		const int DefaultRaycastLayers = ~(1 << 2);

		internal static Dictionary<long, Collider[]> contacts = new Dictionary<long, Collider[]>();

		// The enabled colliders of the scene and their bounds, read afresh each frame and after each change.
		static List<Collider> colliders = new List<Collider>();
		static List<Bounds> bounds = new List<Bounds>();
		static int readAtChange = -1;
		static int readAtFrame = -1;

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Cast(new Ray(origin, direction), float.PositiveInfinity, DefaultRaycastLayers, out hitInfo);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Cast(ray, distance, DefaultRaycastLayers, out hitInfo);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(ray, distance, layerMask, out hitInfo);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			return Cast(new Ray(start, end - start), Vector3.Distance(start, end), DefaultRaycastLayers, out hitInfo);
		}

		// As in Unity, a ray that starts inside a collider does not hit it.
		static bool Cast(Ray ray, float maxDistance, int layerMask, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			ReadColliders();
			for (int i = 0; i < colliders.Count; i++)
			{
				float distance;
				if ((layerMask & (1 << colliders[i].gameObject.layer)) != 0 && !bounds[i].Contains(ray.origin) && bounds[i].IntersectRay(ray, out distance)
					&& distance <= maxDistance && (!hit || distance < hitInfo.distance))
				{
					hitInfo.collider = colliders[i];
					hitInfo.distance = distance;
					hitInfo.point = ray.GetPoint(distance);
					hit = true;
				}
			}
			return hit;
		}

		static void ReadColliders()
		{
			if (readAtChange == Engine.changes && readAtFrame == Time.frames)
				return;
			colliders = Engine.FindLive(typeof(Collider)).ConvertAll(o => (Collider)o);
			bounds = colliders.ConvertAll(c => c.bounds);
			readAtChange = Engine.changes;
			readAtFrame = Time.frames;
		}

		internal static void Step()
		{
			foreach (Object joint in Engine.FindLive(typeof(HingeJoint)))
				((HingeJoint)joint).Step();
			foreach (Object joint in Engine.FindLive(typeof(ConfigurableJoint)))
				((ConfigurableJoint)joint).Step();
			foreach (Object body in Engine.FindLive(typeof(Rigidbody)))
				((Rigidbody)body).Step();
			Touch();
		}

		// Pairs count when a rigidbody is involved and the two are not parts of one body; nothing is sent for
		// a collider that was destroyed, deactivated or disabled while touching (as in Unity 4).
		static void Touch()
		{
			ReadColliders();
			List<Collider> colliders = Physics.colliders;
			List<Bounds> bounds = Physics.bounds;
			List<Rigidbody> bodies = colliders.ConvertAll(c => c.attachedRigidbody);
			Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					if ((bodies[i] != null || bodies[j] != null) && bodies[i] != bodies[j] && bounds[i].Intersects(bounds[j]))
						touching[((long)colliders[i].instanceID << 32) + colliders[j].instanceID] = new Collider[] { colliders[i], colliders[j] };
				}
			}
			Dictionary<long, Collider[]> before = contacts;
			contacts = touching;
			foreach (KeyValuePair<long, Collider[]> pair in touching)
			{
				if (!before.ContainsKey(pair.Key))
					Tell(pair.Value, "Enter");
			}
			foreach (KeyValuePair<long, Collider[]> pair in before)
			{
				if (!touching.ContainsKey(pair.Key) && colliders.Contains(pair.Value[0]) && colliders.Contains(pair.Value[1]))
					Tell(pair.Value, "Exit");
			}
		}

		static void Tell(Collider[] pair, string phase)
		{
			bool trigger = pair[0].isTrigger || pair[1].isTrigger;
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			Notify(pair[0], pair[1], message, trigger);
			Notify(pair[1], pair[0], message, trigger);
		}

		// To the collider's object and, when it is another, the object of its rigidbody.
		static void Notify(Collider self, Collider other, string message, bool trigger)
		{
			if (!self || !other)
				return;
			object argument = trigger ? (object)other : new Collision(other);
			Rigidbody body = self.attachedRigidbody;
			Engine.SendToAll(self.gameObject, message, argument);
			if (body != null && body.gameObject != self.gameObject)
				Engine.SendToAll(body.gameObject, message, argument);
		}
	}
}
