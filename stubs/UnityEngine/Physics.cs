// Stand-in for the game engine (not the engine itself): plain 2D physics without gravity or collision
// response. Bodies move by their velocity; overlapping boxes send the contact messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public float mass = 1f;
		public bool isKinematic;
		public bool fixedAngle;
		private Vector2 v;
		private bool sleeping;

		public Vector2 velocity { get { return v; } set { v = value; sleeping = false; } }

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			float m = mass > 0 ? mass : 1f;
			v = v + (mode == ForceMode2D.Force ? force * (Engine.FrameTime / m) : force / m);
			sleeping = false;
		}

		public void AddRelativeForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			double a = transform.rotation.eulerAngles.z * Math.PI / 180.0;
			AddForce(new Vector2((float)(force.x * Math.Cos(a) - force.y * Math.Sin(a)), (float)(force.x * Math.Sin(a) + force.y * Math.Cos(a))), mode);
		}

		public void Sleep() { sleeping = true; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }
		internal bool Moves { get { return !isKinematic && !sleeping; } }
	}

	public class Collider2D : Behaviour
	{
		private static int counter;
		internal int id = ++counter;
		public bool isTrigger;

		internal override Component CloneFor(GameObject owner)
		{
			Collider2D copy = (Collider2D)base.CloneFor(owner);
			copy.id = ++counter;
			return copy;
		}

		public Rigidbody2D attachedRigidbody
		{
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
					if (body) return body;
				}
				return null;
			}
		}
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public bool OverlapPoint(Vector2 point) { return bounds.Contains2D(point); }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;
		public override Bounds bounds
		{
			get {
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}
	}

	// Takes mouse hits, not 2D contacts.
	public class MeshCollider : Component
	{
		public bool enabled = true;
		public Vector3 size = new Vector3(1, 1, 1);
		public Bounds bounds { get { Vector3 s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z))); } }
	}

	public class HingeJoint2D : Behaviour
	{
		public bool useMotor;
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public Collider2D collider;
		public Rigidbody2D rigidbody;
		public Vector2 relativeVelocity;
		public ContactPoint2D[] contacts;
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public Transform transform { get { return collider ? collider.transform : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
	}

	public static class Physics2D
	{
		private static Dictionary<(int, int, bool), Collider2D[]> contacts = new Dictionary<(int, int, bool), Collider2D[]>();

		internal static void Clear() { contacts.Clear(); }

		private static IEnumerable<Collider2D> Colliders()
		{
			return Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled);
		}

		private static Vector2 VelocityOf(Rigidbody2D body) { return body ? body.velocity : Vector2.zero; }

		internal static void Step()
		{
			foreach (Rigidbody2D body in Engine.SceneObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b && b.Moves).ToArray()) {
				body.transform.position = body.transform.position + (Vector3)(body.velocity * Time.deltaTime);
			}
			Collider2D[] all = Colliders().ToArray();
			Bounds[] boxes = all.Select(c => c.bounds).ToArray();
			Dictionary<(int, int, bool), Collider2D[]> now = new Dictionary<(int, int, bool), Collider2D[]>();
			for (int i = 0; i < all.Length; i++) {
				for (int j = i + 1; j < all.Length; j++) {
					Rigidbody2D a = all[i].attachedRigidbody, b = all[j].attachedRigidbody;
					// A pair counts when either collider has any body, kinematic ones included; in
					// Unity a kinematic body by default gets no collision messages against another
					// kinematic body or a static collider.
					if ((!a && !b) || (a && a == b) || !boxes[i].Overlaps2D(boxes[j])) continue;
					Collider2D first = all[i].id < all[j].id ? all[i] : all[j], second = first == all[i] ? all[j] : all[i];
					// A trigger contact and a collision contact of one pair are two contacts.
					now[(first.id, second.id, first.isTrigger || second.isTrigger)] = new[] { first, second };
				}
			}
			foreach (KeyValuePair<(int, int, bool), Collider2D[]> pair in now) Contact(pair.Value[0], pair.Value[1], contacts.ContainsKey(pair.Key) ? "Stay" : "Enter", pair.Key.Item3);
			foreach (KeyValuePair<(int, int, bool), Collider2D[]> pair in contacts) {
				if (!now.ContainsKey(pair.Key) && pair.Value[0] && pair.Value[1]) Contact(pair.Value[0], pair.Value[1], "Exit", pair.Key.Item3);
			}
			contacts = now;
		}

		private static void Contact(Collider2D a, Collider2D b, string phase, bool trigger)
		{
			if (!a || !b) return;
			if (trigger) {
				Engine.Send(a.gameObject, "OnTrigger" + phase + "2D", b);
				Engine.Send(b.gameObject, "OnTrigger" + phase + "2D", a);
				return;
			}
			Bounds ba = a.bounds, bb = b.bounds;
			// The single contact point is the centre of the two boxes' overlap; Unity reports the
			// points where the shapes actually touch.
			Vector2 point = new Vector2((Math.Max(ba.min.x, bb.min.x) + Math.Min(ba.max.x, bb.max.x)) / 2, (Math.Max(ba.min.y, bb.min.y) + Math.Min(ba.max.y, bb.max.y)) / 2);
			Engine.Send(a.gameObject, "OnCollision" + phase + "2D", Collision(a, b, point));
			Engine.Send(b.gameObject, "OnCollision" + phase + "2D", Collision(b, a, point));
		}

		private static Collision2D Collision(Collider2D self, Collider2D other, Vector2 point)
		{
			return new Collision2D {
				gameObject = other.gameObject, collider = other, rigidbody = other.attachedRigidbody,
				relativeVelocity = VelocityOf(other.attachedRigidbody) - VelocityOf(self.attachedRigidbody),
				contacts = new[] { new ContactPoint2D { point = point } }
			};
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
		{
			return Colliders().Where(c => {
				Bounds b = c.bounds;
				float dx = Math.Max(b.min.x - point.x, Math.Max(0, point.x - b.max.x));
				float dy = Math.Max(b.min.y - point.y, Math.Max(0, point.y - b.max.y));
				return dx * dx + dy * dy <= radius * radius;
			}).ToArray();
		}

		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB)
		{
			Bounds area = new Bounds(new Vector3((pointA.x + pointB.x) / 2, (pointA.y + pointB.y) / 2, 0), new Vector3(Math.Abs(pointA.x - pointB.x), Math.Abs(pointA.y - pointB.y), 0));
			return Colliders().Where(c => c.bounds.Overlaps2D(area)).ToArray();
		}

		// A point test: the scripts only cast with a zero or forward direction.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			Collider2D hit = Colliders().Where(c => c.OverlapPoint(origin)).OrderBy(c => Area(c.bounds)).FirstOrDefault();
			return new RaycastHit2D { collider = hit, point = origin };
		}

		private static float Area(Bounds b) { return b.size.x * b.size.y; }

		// The smallest collider under the mouse, 2D or mesh.
		internal static Component MouseHit(Vector2 point)
		{
			IEnumerable<KeyValuePair<Component, Bounds>> hits = Colliders().Select(c => new KeyValuePair<Component, Bounds>(c, c.bounds))
				.Concat(Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MeshCollider>()).Where(m => m.enabled).Select(m => new KeyValuePair<Component, Bounds>(m, m.bounds)));
			return hits.Where(h => h.Value.Contains2D(point)).OrderBy(h => Area(h.Value)).Select(h => h.Key).FirstOrDefault();
		}
	}
}
