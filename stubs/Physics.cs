// Stand-in for the engine: touch input, a camera looking straight down, and axis-aligned box
// physics with no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input {
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;
	}

	public struct RaycastHit {
		public Vector3 point;
		public Collider collider;
	}

	/// <summary>
	/// Looks straight down on a 300 x 500 screen: x = X / 10 - 15, z = Y / 10 - 25.
	/// </summary>
	public class Camera {
		public static Camera main { get; } = new Camera();

		public Ray ScreenPointToRay (Vector3 position) {
			return new Ray { origin = new Vector3(position.x / 10 - 15, 100, position.y / 10 - 25), direction = new Vector3(0, -1, 0) };
		}
	}

	/// <summary>A box of the given size centred on its object.</summary>
	public class Collider : Component {
		public Vector3 size = new Vector3(1, 1, 1);
		public bool isTrigger;
		public bool enabled = true;

		internal bool Overlaps (Collider other) {
			Vector3 d = transform.position - other.transform.position;
			Vector3 s = (size + other.size) / 2;
			return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;

		public void AddForce (Vector3 force) {
			velocity = velocity + force * 0.02f / mass;
		}
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	public class Collision {
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public static class Physics {
		private static List<Collider> Colliders () {
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();
		}

		/// <summary>
		/// The nearest box on the layer mask whose top the ray meets within the distance; rays go
		/// straight down, as the camera casts them.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit();
			float nearest = distance;
			foreach (Collider c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0)) {
				Vector3 d = ray.origin - c.transform.position;
				float enter = d.y - c.size.y / 2;
				if (Math.Abs(d.x) <= c.size.x / 2 && Math.Abs(d.z) <= c.size.z / 2 && enter >= 0 && enter < nearest) {
					nearest = enter;
					hitInfo = new RaycastHit { point = ray.origin + ray.direction * enter, collider = c };
				}
			}
			return hitInfo.collider != null;
		}

		/// <summary>
		/// Moves bodies by their velocity, then sends OnCollisionEnter, or OnTriggerEnter when one is
		/// a trigger, to both of each pair that starts to overlap and has a body or a trigger.
		/// </summary>
		internal static void Step (HashSet<(Collider, Collider)> touching) {
			foreach (Rigidbody body in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList()) {
				body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
			}
			List<Collider> all = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if (!(trigger || a.rigidbody != null || b.rigidbody != null) || !a.Overlaps(b)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					if (trigger) {
						Engine.SendAll(a.gameObject, "OnTriggerEnter", b);
						Engine.SendAll(b.gameObject, "OnTriggerEnter", a);
					} else {
						var contact = new[] { new ContactPoint { point = (a.transform.position + b.transform.position) / 2 } };
						Engine.SendAll(a.gameObject, "OnCollisionEnter", new Collision { collider = b, contacts = contact });
						Engine.SendAll(b.gameObject, "OnCollisionEnter", new Collision { collider = a, contacts = contact });
					}
				}
			}
			touching.Clear();
			touching.UnionWith(now);
		}
	}
}
