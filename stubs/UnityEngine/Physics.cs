// Stand-in for the Unity engine's physics and rendering components: the data the game's scripts read and
// write. Contacts are reported by the host; a non-kinematic body is moved by its velocity each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool isKinematic, useGravity = true;
		public RigidbodyConstraints constraints;

		/// <summary>
		/// Torque is divided by mass in this stub, while Unity uses the body's inertia tensor, so
		/// the change in spin differs from the engine's.
		/// </summary>
		public void AddRelativeTorque(float x, float y, float z)
		{
			angularVelocity += transform.rotation * new Vector3(x, y, z) * (Time.deltaTime / mass);
		}
	}

	public class PhysicMaterial : Object { }

	public class Collider : Component
	{
		public bool enabled = true;
		public PhysicMaterial material;
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public struct JointMotor { }

	public class HingeJoint : Component
	{
		public bool useSpring;
		public JointMotor motor;
	}

	public class FixedJoint : Component { }

	public struct ContactPoint
	{
		public Vector3 normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
		{
			if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
			else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
		}

		public static bool GetIgnoreCollision(Collider a, Collider b) { return ignored.Contains((a, b)); }
	}
}
