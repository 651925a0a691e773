// The engine stand-in's part for the built-in components: bodies, colliders, joints, renderers, camera and media.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public enum RigidbodyInterpolation { None, Interpolate }

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32 }

	/// <summary>The host moves a non-kinematic body by its velocities each fixed step (no gravity, no collisions).</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1;
		public bool isKinematic { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public RigidbodyConstraints constraints { get; set; }

		// A kinematic body takes no force.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (!isKinematic)
				velocity += mode == ForceMode.Force ? force / mass * Time.fixedDeltaTime : mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime :
					mode == ForceMode.Impulse ? force / mass : force;
		}

		// Away from the position, fading to nothing at the radius (upwardsModifier is not modelled).
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
		{
			Vector3 away = transform.position - explosionPosition;
			AddForce(away.normalized * explosionForce * (explosionRadius > 0 ? Math.Max(0, 1 - away.magnitude / explosionRadius) : 1), mode);
		}
	}

	/// <summary>A shape around its transform's position that Physics queries see; this base one has none.</summary>
	public class Collider : Behaviour
	{
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody { get { return BodyOf(transform); } }

		internal static Rigidbody BodyOf(Transform t)
		{
			while (t != null && t.GetComponent<Rigidbody>() == null)
				t = t._parent;
			return t == null ? null : t.GetComponent<Rigidbody>();
		}

		// The shape's point nearest to p (p itself inside).
		internal virtual Vector3 Closest(Vector3 p) { return new Vector3(float.PositiveInfinity, 0); }
	}

	/// <summary>Axis-aligned, size times the lossy scale.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;

		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 c = transform.position, s = transform.lossyScale;
			Func<int, float> axis = i => Mathf.Clamp(p[i], c[i] - Mathf.Abs(size[i] * s[i]) / 2, c[i] + Mathf.Abs(size[i] * s[i]) / 2);
			return new Vector3(axis(0), axis(1), axis(2));
		}
	}

	/// <summary>Radius times the lossy scale's x.</summary>
	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;

		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 c = transform.position, d = p - c;
			float r = Mathf.Abs(radius * transform.lossyScale.x);
			return d.magnitude <= r ? p : c + d * (r / d.magnitude);
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	/// <summary>What OnCollisionEnter/Stay/Exit get: built by the host, as the physics would.</summary>
	public class Collision
	{
		public Collision(GameObject other, Vector3 relativeVelocity, params Vector3[] points)
		{
			gameObject = other;
			this.relativeVelocity = relativeVelocity;
			rigidbody = Collider.BodyOf(other.transform);
			contacts = Array.ConvertAll(points, p => new ContactPoint { point = p });
		}

		public GameObject gameObject { get; }
		public Vector3 relativeVelocity { get; }
		public Rigidbody rigidbody { get; }
		public ContactPoint[] contacts { get; }
	}

	/// <summary>Stored values only (no solver); Host.BreakJoint breaks it.</summary>
	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public float breakForce { get; set; } = Mathf.Infinity;
		public float breakTorque { get; set; } = Mathf.Infinity;
	}

	public class FixedJoint : Joint { }

	public struct JointMotor
	{
		public float force, targetVelocity;
		public bool freeSpin;
	}

	public class HingeJoint : Joint
	{
		public bool useMotor { get; set; }
		public JointMotor motor { get; set; }
	}

	public class Renderer : Behaviour { }

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;

		// The first active camera in the scene.
		public static Camera main { get { return FindObjectOfType<Camera>(); } }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1;
		public bool interactable { get; set; } = true;
	}

	/// <summary>Plays nothing; PlayCount counts what an enabled, active source would have played.</summary>
	public class AudioSource : Behaviour
	{
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public bool mute { get; set; }
		public int PlayCount { get; private set; }

		public void Play() { PlayCount += enabled && gameObject.activeInHierarchy ? 1 : 0; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { Play(); }
	}

	/// <summary>Shows nothing; EmitCount sums what Emit was asked for.</summary>
	public class ParticleSystem : Component
	{
		public float startLifetime { get; set; } = 5;
		public float startSpeed { get; set; } = 5;
		public float startSize { get; set; } = 1;
		public float duration { get; set; } = 5;
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get; private set; }
		public int EmitCount { get; private set; }

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
				p.isPlaying = true;
		}

		public void Emit(int count) { EmitCount += count; }
	}

	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class TextAsset : Object
	{
		public TextAsset(string text = "") { this.text = text; }

		public string text { get; }
	}
}
