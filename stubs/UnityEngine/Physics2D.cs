// Stand-in for UnityEngine.Physics2D (plain 2D physics: gravity, per-axis stops against solid boxes, trigger/collision messages, area query).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Moves the bodies each fixed step, stops them against solid collider boxes and raises the trigger and collision messages.
	/// </summary>
	public class Physics2D
	{
		#region types

		/// <summary>A live collider with the body it belongs to and its world box for this step.</summary>
		private struct Entry
		{
			public Collider2D collider;
			public Rigidbody2D body;
			public Box2D box;
		}

		/// <summary>Two colliders that overlap (trigger) or touch (solid), keyed regardless of order.</summary>
		private sealed class Pair : IEquatable<Pair>
		{
			public Entry a, b;
			public bool trigger;
			public Vector2 point, normalA;

			public bool Equals(Pair o)
			{
				return (ReferenceEquals(a.collider, o.a.collider) && ReferenceEquals(b.collider, o.b.collider))
					|| (ReferenceEquals(a.collider, o.b.collider) && ReferenceEquals(b.collider, o.a.collider));
			}

			public override bool Equals(object o) { return o is Pair p && Equals(p); }

			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a.collider) ^ RuntimeHelpers.GetHashCode(b.collider); }
		}

		#endregion
		#region fields

		/// <summary>Distance under which boxes count as touching.</summary>
		private const float Skin = 0.001f;

		/// <summary>Pairs found at the last step, to tell Enter from Stay and to raise Exit.</summary>
		private static HashSet<Pair> lastPairs = new HashSet<Pair>();

		#endregion
		#region properties

		/// <summary>Acceleration applied to dynamic bodies, times their gravityScale.</summary>
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

		#endregion
		#region simulation

		/// <summary>One physics step: moves the bodies, then raises Enter/Stay/Exit messages for triggers and contacts.</summary>
		public static void Simulate(float dt)
		{
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
			{
				if (body.simulated)
				{
					Move(body, dt, LiveColliders());
				}
			}

			List<Entry> entries = LiveColliders();
			HashSet<Pair> pairs = new HashSet<Pair>();
			for (int i = 0; i < entries.Count; i++)
			{
				for (int j = i + 1; j < entries.Count; j++)
				{
					Pair pair = Touch(entries[i], entries[j]);
					if (pair != null)
					{
						pairs.Add(pair);
					}
				}
			}

			HashSet<Pair> previous = lastPairs;
			lastPairs = pairs;
			foreach (Pair pair in pairs)
			{
				Raise(pair, previous.Contains(pair) ? "Stay" : "Enter");
			}
			foreach (Pair pair in previous)
			{
				if (!pairs.Contains(pair))
				{
					Raise(pair, "Exit");
				}
			}
		}

		/// <summary>Enabled colliders of active objects whose body (if any) is simulated.</summary>
		private static List<Entry> LiveColliders()
		{
			List<Entry> list = new List<Entry>();
			foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
			{
				Rigidbody2D body = collider.attachedRigidbody;
				if (collider.enabled && (body == null || body.simulated))
				{
					list.Add(new Entry { collider = collider, body = body, box = collider.GetBox() });
				}
			}
			return list;
		}

		/// <summary>Moves one body by its velocity; a dynamic body gets gravity and forces and stops per axis against solid boxes.</summary>
		private static void Move(Rigidbody2D body, float dt, List<Entry> entries)
		{
			Transform t = body.transform;
			Vector2 force = body.pendingForce;
			body.pendingForce = Vector2.zero;
			if (body.hasPendingPosition)
			{
				body.hasPendingPosition = false;
				t.position = new Vector3(body.pendingPosition.x, body.pendingPosition.y, t.position.z);
				return;
			}
			if (!body.isKinematic)
			{
				body.velocity = body.velocity + (gravity * body.gravityScale + force * (1f / body.mass)) * dt;
			}
			Vector2 delta = body.velocity * dt;

			List<Collider2D> own = new List<Collider2D>();
			List<Box2D> solids = new List<Box2D>();
			foreach (Entry e in entries)
			{
				if (e.collider.isTrigger || body.isKinematic)
				{
					continue;
				}
				if (ReferenceEquals(e.body, body))
				{
					own.Add(e.collider);
				}
				else
				{
					solids.Add(e.box);
				}
			}

			PushOut(body, own, solids);
			float dx = Sweep(own, solids, delta.x, 0);
			Translate(t, dx, 0f);
			float dy = Sweep(own, solids, delta.y, 1);
			Translate(t, 0f, dy);
			if (dx != delta.x || dy != delta.y)
			{
				body.velocity = new Vector2(dx != delta.x ? 0f : body.velocity.x, dy != delta.y ? 0f : body.velocity.y);
			}
		}

		/// <summary>
		/// Moves the body out of solid boxes it was pushed into (e.g. a platform moved into it), along the shorter way out,
		/// and clears the velocity toward that box.
		/// </summary>
		private static void PushOut(Rigidbody2D body, List<Collider2D> own, List<Box2D> solids)
		{
			foreach (Collider2D collider in own)
			{
				foreach (Box2D solid in solids)
				{
					Box2D box = collider.GetBox();
					float ox = box.Overlap(solid, 0), oy = box.Overlap(solid, 1);
					if (ox <= Skin || oy <= Skin)
					{
						continue;
					}
					int axis = oy <= ox ? 1 : 0;
					bool above = box.Min(axis) + box.Max(axis) >= solid.Min(axis) + solid.Max(axis);
					float push = above ? solid.Max(axis) - box.Min(axis) : solid.Min(axis) - box.Max(axis);
					Translate(body.transform, axis == 0 ? push : 0f, axis == 1 ? push : 0f);
					Vector2 v = body.velocity;
					if (axis == 0 && v.x * push < 0f)
					{
						body.velocity = new Vector2(0f, v.y);
					}
					else if (axis == 1 && v.y * push < 0f)
					{
						body.velocity = new Vector2(v.x, 0f);
					}
				}
			}
		}

		/// <summary>How far the own boxes can move by d on the axis before meeting a solid box they were not already inside.</summary>
		private static float Sweep(List<Collider2D> own, List<Box2D> solids, float d, int axis)
		{
			float allowed = d;
			foreach (Collider2D collider in own)
			{
				Box2D box = collider.GetBox();
				foreach (Box2D solid in solids)
				{
					if (box.Overlap(solid, 1 - axis) <= Skin)
					{
						continue;
					}
					if (d > 0f && box.Max(axis) <= solid.Min(axis) + Skin)
					{
						allowed = Math.Min(allowed, Math.Max(0f, solid.Min(axis) - box.Max(axis)));
					}
					else if (d < 0f && box.Min(axis) >= solid.Max(axis) - Skin)
					{
						allowed = Math.Max(allowed, Math.Min(0f, solid.Max(axis) - box.Min(axis)));
					}
				}
			}
			return allowed;
		}

		private static void Translate(Transform t, float dx, float dy)
		{
			if (dx != 0f || dy != 0f)
			{
				Vector3 p = t.position;
				t.position = new Vector3(p.x + dx, p.y + dy, p.z);
			}
		}

		/// <summary>
		/// The pair when a trigger overlaps another collider, or two solid boxes touch, one of them with a dynamic body (as in
		/// the engine, a kinematic body touches no static or kinematic one); else null. Colliders of the same body never pair.
		/// </summary>
		private static Pair Touch(Entry a, Entry b)
		{
			if ((a.body != null && ReferenceEquals(a.body, b.body)) || (!IsDynamic(a.body) && !IsDynamic(b.body)))
			{
				return null;
			}
			float ox = a.box.Overlap(b.box, 0), oy = a.box.Overlap(b.box, 1);
			bool trigger = a.collider.isTrigger || b.collider.isTrigger;
			if (trigger)
			{
				if (ox <= 0f || oy <= 0f)
				{
					return null;
				}
			}
			else if (ox < -Skin || oy < -Skin || Math.Max(ox, oy) <= Skin)
			{
				return null;
			}

			Pair pair = new Pair { a = a, b = b, trigger = trigger };
			pair.point = new Vector2(
				(Math.Max(a.box.minX, b.box.minX) + Math.Min(a.box.maxX, b.box.maxX)) * 0.5f,
				(Math.Max(a.box.minY, b.box.minY) + Math.Min(a.box.maxY, b.box.maxY)) * 0.5f);
			float cx = (a.box.minX + a.box.maxX) - (b.box.minX + b.box.maxX);
			float cy = (a.box.minY + a.box.maxY) - (b.box.minY + b.box.maxY);
			pair.normalA = ox < oy ? new Vector2(cx < 0f ? -1f : 1f, 0f) : new Vector2(0f, cy < 0f ? -1f : 1f);
			return pair;
		}

		private static bool IsDynamic(Rigidbody2D body)
		{
			return body != null && !body.isKinematic;
		}

		#endregion
		#region messages

		/// <summary>Sends OnTrigger{phase}2D / OnCollision{phase}2D to both sides.</summary>
		private static void Raise(Pair pair, string phase)
		{
			if (pair.trigger)
			{
				string name = "OnTrigger" + phase + "2D";
				Send(pair.a, name, pair.b.collider);
				Send(pair.b, name, pair.a.collider);
			}
			else
			{
				string name = "OnCollision" + phase + "2D";
				bool ended = phase == "Exit";
				Send(pair.a, name, MakeCollision(pair.b, pair.point, pair.normalA, ended));
				Send(pair.b, name, MakeCollision(pair.a, pair.point, pair.normalA * -1f, ended));
			}
		}

		/// <summary>The collision as seen by the receiver: the other side, with one contact (none once it ended).</summary>
		private static Collision2D MakeCollision(Entry other, Vector2 point, Vector2 normal, bool ended)
		{
			return new Collision2D
			{
				collider = other.collider,
				rigidbody = other.body,
				contacts = ended ? new ContactPoint2D[0]
					: new[] { new ContactPoint2D { point = point, normal = normal, collider = other.collider } }
			};
		}

		/// <summary>Sends to the collider's object and, when it is another object, to its body's object; skips destroyed ones.</summary>
		private static void Send(Entry self, string name, object arg)
		{
			if (self.collider == null)
			{
				return;
			}
			GameObject go = self.collider.gameObject;
			go.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
			if (self.body != null && self.body.gameObject != go)
			{
				self.body.gameObject.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
			}
		}

		#endregion
		#region queries

		/// <summary>Colliders (triggers too) whose box overlaps the area between the two corners, on the layers of the mask.</summary>
		public static int OverlapAreaNonAlloc(Vector2 pointA, Vector2 pointB, Collider2D[] results, int layerMask)
		{
			Box2D area = new Box2D(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y), Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y));
			int count = 0;
			foreach (Entry e in LiveColliders())
			{
				if (count >= results.Length)
				{
					break;
				}
				if (((1 << e.collider.gameObject.layer) & layerMask) != 0 && e.box.Overlap(area, 0) > 0f && e.box.Overlap(area, 1) > 0f)
				{
					results[count++] = e.collider;
				}
			}
			return count;
		}

		#endregion
	}
}
