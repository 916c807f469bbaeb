// Stand-in for Unity's physics: sphere colliders, trigger overlaps and raycasts against them.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal bool Live
		{
			get { return enabled && !destroyed && gameObject.activeInHierarchy; }
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;

		internal Vector3 worldCenter
		{
			get { return transform.position + transform.rotation * center; }
		}
	}

	public class Rigidbody : Component
	{
	}

	public struct RaycastHit
	{
		internal Collider hitCollider;

		public Collider collider
		{
			get { return hitCollider; }
		}
	}

	public static class Physics
	{
		static Dictionary<long, SphereCollider[]> touching = new Dictionary<long, SphereCollider[]>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 ray = direction.normalized;
			float nearest = maxDistance;
			foreach (SphereCollider sphere in Live())
			{
				if ((1 << sphere.gameObject.layer & layerMask) == 0)
				{
					continue;
				}
				Vector3 toCenter = sphere.worldCenter - origin;
				float along = Vector3.Dot(toCenter, ray);
				float offSquared = toCenter.sqrMagnitude - along * along;
				float radiusSquared = sphere.radius * sphere.radius;
				if (toCenter.sqrMagnitude <= radiusSquared || offSquared > radiusSquared)
				{
					continue;
				}
				float distance = along - Mathf.Sqrt(radiusSquared - offSquared);
				if (distance >= 0f && distance <= nearest)
				{
					nearest = distance;
					hitInfo.hitCollider = sphere;
				}
			}
			return hitInfo.hitCollider != null;
		}

		static List<SphereCollider> Live()
		{
			List<SphereCollider> live = new List<SphereCollider>();
			foreach (Component component in Host.components)
			{
				SphereCollider sphere = component as SphereCollider;
				if (!ReferenceEquals(sphere, null) && sphere.Live)
				{
					live.Add(sphere);
				}
			}
			return live;
		}

		// Unity sends trigger messages to disabled scripts too, and to the object holding the collider's Rigidbody.
		internal static void UpdateTriggers()
		{
			List<SphereCollider> live = Live();
			Dictionary<long, SphereCollider[]> now = new Dictionary<long, SphereCollider[]>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					SphereCollider a = live[i];
					SphereCollider b = live[j];
					// Here a pair can overlap with no Rigidbody on either collider, whereas Unity
					// sends trigger messages only when at least one of the two has a Rigidbody.
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject
						&& Vector3.Distance(a.worldCenter, b.worldCenter) < a.radius + b.radius)
					{
						now[(long)a.id << 32 | (uint)b.id] = new[] { a, b };
					}
				}
			}
			Dictionary<long, SphereCollider[]> before = touching;
			touching = now;
			foreach (KeyValuePair<long, SphereCollider[]> pair in now)
			{
				if (!before.ContainsKey(pair.Key))
				{
					Send(pair.Value, Message.OnTriggerEnter);
				}
			}
			foreach (KeyValuePair<long, SphereCollider[]> pair in before)
			{
				if (!now.ContainsKey(pair.Key) && pair.Value[0].Live && pair.Value[1].Live)
				{
					Send(pair.Value, Message.OnTriggerExit);
				}
			}
		}

		static void Send(SphereCollider[] pair, Message message)
		{
			SendTo(pair[0], pair[1], message);
			SendTo(pair[1], pair[0], message);
		}

		static void SendTo(Collider self, Collider other, Message message)
		{
			Host.SendAll(self.gameObject, message, other);
			if (self.GetComponent<Rigidbody>() != null)
			{
				return;
			}
			for (Transform t = self.transform.parentTransform; t != null; t = t.parentTransform)
			{
				if (t.GetComponent<Rigidbody>() != null)
				{
					Host.SendAll(t.gameObject, message, other);
					return;
				}
			}
		}

		internal static void Reset()
		{
			touching.Clear();
		}
	}
}
