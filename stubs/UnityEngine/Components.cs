// Stand-in for the Unity engine's built-in components (UnityEngine): physics bodies and box
// colliders with ray casts, and rendering, camera, particle, light and audio components that
// keep plain values. Collision and trigger messages come from the host.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public float drag;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;

		public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
		public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }
		public void Sleep() { velocity = Vector3.zero; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;

		/// <summary>Distance along a unit ray to where it enters the box; null when it misses or starts inside.</summary>
		internal float? Hit(Vector3 origin, Vector3 direction)
		{
			Quaternion inverse = Quaternion.Inverse(transform.rotation);
			Vector3 scale = transform.localScale;
			for (Transform p = transform.parent; p != null; p = p.parent) scale = Vector3.Scale(scale, p.localScale);
			Vector3 half = Vector3.Scale(size, scale) / 2f, c = Vector3.Scale(center, scale);
			Vector3 o = inverse * (origin - transform.position) - c, d = inverse * direction;
			float near = 0f, far = float.MaxValue;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z) };
			bool inside = true;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(os[i]) > hs[i]) inside = false;
				if (Math.Abs(ds[i]) < 1e-8f) { if (Math.Abs(os[i]) > hs[i]) return null; continue; }
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return inside || near > far ? (float?)null : near;
		}
	}

	public class Collision
	{
		public Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; private set; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity); }

		/// <summary>The nearest enabled, non-trigger box on the ray within maxDistance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			Vector3 d = direction.normalized;
			foreach (BoxCollider box in Host.Live.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<BoxCollider>()))
			{
				// Triggers are always skipped and only boxes are tested; Unity's ray casts hit
				// every collider shape and also hit triggers unless Physics.queriesHitTriggers is
				// turned off.
				if (!box.enabled || box.isTrigger) continue;
				float? t = box.Hit(origin, d);
				if (t.HasValue && t.Value <= maxDistance && (hitInfo.collider == null || t.Value < hitInfo.distance))
					hitInfo = new RaycastHit { collider = box, distance = t.Value };
			}
			return hitInfo.collider != null;
		}

		/// <summary>One fixed step: gravity, drag and motion of every free body.</summary>
		internal static void Step(float dt)
		{
			// Bodies only fall, slow and move; nothing stops them at a collider, unlike Unity's
			// physics, which resolves contacts between bodies.
			foreach (Rigidbody body in Host.Live.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
			{
				if (body.isKinematic) continue;
				if (body.useGravity) body.velocity += gravity * dt;
				body.velocity *= Mathf.Clamp01(1f - body.drag * dt);
				body.transform.position += body.velocity * dt;
			}
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>(), textureScales = new Dictionary<string, Vector2>();
		public void SetTextureOffset(string propertyName, Vector2 offset) { textureOffsets[propertyName] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { textureScales[propertyName] = scale; }
	}

	public class Renderer : Component
	{
		Material own;
		public bool enabled = true;
		/// <summary>
		/// Always true here; Unity sets it from whether some camera sees the renderer.
		/// </summary>
		public bool isVisible = true;
		/// <summary>
		/// A first read gives a new plain Material named after the object, not a copy of the
		/// renderer's shared material as in Unity.
		/// </summary>
		public Material material { get { return own ?? (own = new Material { name = name }); } set { own = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class Mesh : Object
	{
		public int vertexCount;
		public int[] triangles = new int[0];
	}

	public class MeshFilter : Component { public Mesh sharedMesh = new Mesh(); }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh = new Mesh(); }

	public class Camera : Behaviour
	{
		/// <summary>
		/// Starts orthographic, whereas a new Unity camera is a perspective one.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
	}

	public class ParticleSystem : Component { public Color startColor = Color.white; }
	public class AudioListener : Behaviour { }
	public class AudioClip : Object { }

	/// <summary>Plays nothing; what is asked of it is kept for the host to read.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public readonly List<(AudioClip clip, float volume)> oneShots = new List<(AudioClip, float)>();
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add((clip, volumeScale)); }
	}
}
