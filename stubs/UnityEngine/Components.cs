// Stand-in for the Unity engine's built-in components: colliders, CharacterController, rigidbodies,
// Physics2D, audio, animation, meshes, line and sprite renderers, particles, canvases. Plain: no
// physics engine and no renderer. The only walls are a floor at y = 0 and a ceiling at y = 10;
// collisions are reported by the host program.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Behaviour { }

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
		public bool isTrigger;
	}

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class ControllerColliderHit
	{
		public Collider collider;
		public Vector3 moveDirection;
		public Vector3 normal;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class CharacterController : Collider
	{
		public bool detectCollisions = true;
		public bool isGrounded { get; private set; }
		readonly List<ControllerColliderHit> mHits = new List<ControllerColliderHit>();

		/// <summary>For the host: a contact the next Move reports, as the physics engine would.</summary>
		public void AddHit(ControllerColliderHit hit) { mHits.Add(hit); }

		/// <summary>Moves the transform; the floor at y = 0 stops a downward move and grounds it, the
		/// ceiling at y = 10 stops an upward one.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			CollisionFlags flags = CollisionFlags.None;
			if (p.y <= 0f && motion.y <= 0f)
			{
				p.y = 0f;
				flags = CollisionFlags.Below;
			}
			else if (p.y >= 10f && motion.y >= 0f)
			{
				p.y = 10f;
				flags = CollisionFlags.Above;
			}
			isGrounded = flags == CollisionFlags.Below;
			transform.position = p;
			foreach (ControllerColliderHit hit in mHits.ToList())
			{
				gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
			}
			mHits.Clear();
			return flags;
		}
	}

	public class Rigidbody : Component { }

	public enum ForceMode2D { Force, Impulse }

	/// <summary>Moves its transform by its velocity each frame; no gravity.</summary>
	public class Rigidbody2D : Behaviour
	{
		public Vector2 velocity;
		public float mass = 1f;

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			float scale = mode == ForceMode2D.Force ? Time.deltaTime / mass : 1f / mass;
			velocity = new Vector2(velocity.x + force.x * scale, velocity.y + force.y * scale);
		}

		void FixedUpdate()
		{
			transform.position = transform.position + (Vector3)velocity * Time.deltaTime;
		}
	}

	public class Collider2D : Behaviour { }

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public static class Physics2D
	{
		/// <summary>The first enabled 2D collider on the mask whose object stands within the radius.</summary>
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
		{
			foreach (GameObject go in Engine.LiveObjects())
			{
				var c = go.GetComponent<Collider2D>();
				if (c == null || !c.isActiveAndEnabled || ((1 << go.layer) & layerMask) == 0) continue;
				if (Vector3.Distance(go.transform.position, point) <= radius) return c;
			}
			return null;
		}
	}

	public class AudioClip : Object { }

	/// <summary>No speaker here: each play writes the clip's name and the volume to the log.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public void Play()
		{
			Debug.Log(string.Format("[sound] {0} volume {1}{2}", clip == null ? "(no clip)" : clip.name, volume, loop ? " loop" : ""));
		}

		public void Stop() { }

		public void PlayOneShot(AudioClip oneShot)
		{
			Debug.Log(string.Format("[sound] {0} volume {1}", oneShot == null ? "(no clip)" : oneShot.name, volume));
		}
	}

	/// <summary>No clips are played: Play only records the clip's name.</summary>
	public class Animation : Behaviour
	{
		public string lastPlayed;
		public bool isPlaying { get { return false; } }

		public bool Play(string animation)
		{
			lastPlayed = animation;
			return false;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Color[] colors = new Color[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Material : Object { }

	public class Sprite : Object { }

	public class SpriteRenderer : Behaviour { }

	public class LineRenderer : Behaviour
	{
		public Material material;
		public float startWidth, endWidth;
		Vector3[] mPositions = new Vector3[0];

		public int positionCount { get { return mPositions.Length; } }
		public void SetVertexCount(int count) { System.Array.Resize(ref mPositions, count); }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetPosition(int index, Vector3 position) { mPositions[index] = position; }
		public Vector3 GetPosition(int index) { return mPositions[index]; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class Canvas : Behaviour { }

	public class CanvasGroup : Component { }
}

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>The scripts import this namespace and call nothing in it.</summary>
	internal static class Social { }
}
