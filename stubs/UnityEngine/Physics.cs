// Stand-in for Unity's physics: rigid bodies integrated each fixed step, box colliders (centre and size, scaled,
// not rotated), trigger and collision messages. A plain integrator, not PhysX.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
		internal Vector3 Min => transform.TransformPoint(center) - Half;
		internal Vector3 Max => transform.TransformPoint(center) + Half;
		Vector3 Half { get { Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
	}

	public class BoxCollider : Collider { }

	public class Rigidbody : Component
	{
		public float mass = 1f, drag, angularDrag = 0.05f, maxAngularVelocity = 7f;
		public bool isKinematic, useGravity = true;
		public Vector3 velocity, angularVelocity;
		/// <summary>Moment of inertia about each world axis.</summary>
		public Vector3 inertiaTensor = Vector3.one;
		internal Vector3 force, torque;

		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Impulse) velocity += f / mass;
			else force += f;
		}

		public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force)
		{
			Vector3 a = new Vector3(t.x / inertiaTensor.x, t.y / inertiaTensor.y, t.z / inertiaTensor.z);
			if (mode == ForceMode.Impulse) angularVelocity += a;
			else torque += t;
		}
	}

	public struct ContactPoint { public Vector3 point; }

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public ContactPoint[] contacts;
		public Transform transform => gameObject.transform;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() => touching.Clear();

		static bool Live(Component c) => !c.destroyed && c.gameObject.activeInHierarchy;

		internal static void Step(float dt)
		{
			List<Collider> cols = new List<Collider>();
			foreach (GameObject go in Host.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					if (c is Rigidbody rb && !rb.destroyed) Integrate(rb, dt);
					else if (c is Collider col && col.enabled && !col.destroyed) cols.Add(col);
				}
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
					Pair(cols[i], cols[j], now);
			foreach ((Collider a, Collider b) in new List<(Collider, Collider)>(touching))
				if (!now.Contains((a, b)))
				{
					touching.Remove((a, b));
					// Only triggers get an exit message here. Unity also sends OnCollisionExit
					// when solid colliders part, and the Stay messages, which this stub never
					// sends.
					if ((a.isTrigger || b.isTrigger) && Live(a) && Live(b) && a.enabled && b.enabled)
					{
						Host.SendMessage(a.gameObject, "OnTriggerExit", b);
						Host.SendMessage(b.gameObject, "OnTriggerExit", a);
					}
				}
		}

		static void Integrate(Rigidbody rb, float dt)
		{
			if (rb.isKinematic) { rb.force = rb.torque = Vector3.zero; return; }
			Vector3 acc = rb.force / rb.mass + (rb.useGravity ? gravity : Vector3.zero);
			Vector3 t = rb.torque, I = rb.inertiaTensor;
			rb.velocity = (rb.velocity + acc * dt) * Math.Max(0f, 1f - rb.drag * dt);
			rb.angularVelocity = (rb.angularVelocity + new Vector3(t.x / I.x, t.y / I.y, t.z / I.z) * dt) * Math.Max(0f, 1f - rb.angularDrag * dt);
			if (rb.angularVelocity.magnitude > rb.maxAngularVelocity) rb.angularVelocity = rb.angularVelocity.normalized * rb.maxAngularVelocity;
			rb.force = rb.torque = Vector3.zero;
			Transform tr = rb.transform;
			tr.position += rb.velocity * dt;
			float w = rb.angularVelocity.magnitude;
			if (w > 0) tr.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, rb.angularVelocity) * tr.rotation;
		}

		static void Pair(Collider a, Collider b, HashSet<(Collider, Collider)> now)
		{
			Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
			if (ra == null && rb == null || ra == (object)rb) return;
			Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
			for (int k = 0; k < 3; k++)
				if (amax[k] < bmin[k] || bmax[k] < amin[k]) return;
			bool trigger = a.isTrigger || b.isTrigger;
			bool dynA = ra != null && !ra.isKinematic, dynB = rb != null && !rb.isKinematic;
			if (!trigger && !dynA && !dynB) return;
			now.Add((a, b));
			bool first = touching.Add((a, b));
			if (trigger)
			{
				if (!first) return;
				Host.SendMessage(a.gameObject, "OnTriggerEnter", b);
				Host.SendMessage(b.gameObject, "OnTriggerEnter", a);
				return;
			}
			// The axis of least overlap separates the pair.
			int axis = 0;
			float best = float.MaxValue, sign = 1;
			for (int k = 0; k < 3; k++)
			{
				float push = amax[k] - bmin[k], pull = bmax[k] - amin[k];
				if (push < best) { best = push; axis = k; sign = -1; }
				if (pull < best) { best = pull; axis = k; sign = 1; }
			}
			if (dynA && dynB)
			{
				// Two bodies that meet share their momentum.
				Vector3 v = (ra.velocity * ra.mass + rb.velocity * rb.mass) / (ra.mass + rb.mass);
				ra.velocity = rb.velocity = v;
			}
			else
			{
				Rigidbody mover = dynA ? ra : rb;
				Vector3 d = Vector3.zero;
				d[axis] = (dynA ? sign : -sign) * best;
				mover.transform.position += d;
				Vector3 vel = mover.velocity;
				vel[axis] = 0;
				mover.velocity = vel;
			}
			if (!first) return;
			Vector3 point = Vector3.zero;
			for (int k = 0; k < 3; k++) point[k] = (Math.Max(amin[k], bmin[k]) + Math.Min(amax[k], bmax[k])) / 2;
			ContactPoint[] contacts = { new ContactPoint { point = point } };
			Host.SendMessage(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject, collider = b, contacts = contacts });
			Host.SendMessage(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject, collider = a, contacts = contacts });
		}
	}
}
