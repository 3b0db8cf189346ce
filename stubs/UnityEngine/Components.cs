// Stand-in for the engine's (UnityEngine) built-in components: camera, 2D physics queries,
// renderers, Animator, audio and particles. Plain state holders: nothing is drawn, simulated or
// heard. Physics2D answers point queries from the colliders' bounds; contacts are not simulated,
// so trigger messages come from the host. The Animator holds its parameters and the state that
// Play or the host set; animation events come from the host as SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public int cullingMask = -1;
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// The scene's camera tagged MainCamera; a scene without one gets the default camera.
		public static Camera main
		{
			get
			{
				var cam = Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
				// Unlike Unity, whose Camera.main is null without such a camera, this creates one
				// at z -10.
				if (cam == null)
				{
					var go = new GameObject("Main Camera") { tag = "MainCamera" };
					go.transform.position = new Vector3(0, 0, -10);
					cam = go.AddComponent<Camera>();
				}
				return cam;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + (p.x / pixelWidth * 2 - 1) * orthographicSize * aspect, c.y + (p.y / pixelHeight * 2 - 1) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(((p.x - c.x) / (orthographicSize * aspect) + 1) / 2 * pixelWidth, ((p.y - c.y) / orthographicSize + 1) / 2 * pixelHeight, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward); }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public static implicit operator bool(RaycastHit2D h) { return h.collider != null; }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		// A point query: the engine's 2D ray along the view axis hits what lies under the point.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			// Direction and distance are ignored: only colliders under the origin can be hit, the
			// lowest z first, while Unity casts along direction in the 2D plane.
			var hit = OverlapPointAll(origin, layerMask).OrderBy(c => c.transform.position.z).FirstOrDefault();
			return new RaycastHit2D { collider = hit, point = origin };
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) { return OverlapPointAll(point, layerMask).FirstOrDefault(); }

		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
		{
			return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point)).ToArray();
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public virtual bool OverlapPoint(Vector2 p) { return bounds.Contains(p); }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		public override Bounds bounds
		{
			get
			{
				var s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(offset), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		float WorldRadius { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(offset), Vector3.one * WorldRadius * 2); } }
		public override bool OverlapPoint(Vector2 p) { return Vector2.Distance(transform.TransformPoint(offset), p) <= WorldRadius; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystemRenderer : Renderer { }

	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		public float emissionRate = 10;
		public bool isPlaying { get; private set; }
		public void Play(bool withChildren = true) { isPlaying = true; }
		public void Stop(bool withChildren = true) { isPlaying = false; }
		public void Pause(bool withChildren = true) { isPlaying = false; }
		public void Clear(bool withChildren = true) { }
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; internal set; }
		public float weight { get; internal set; }
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime { get; internal set; }
		public float length { get { return 1; } }

		// The short name matches, and a layer prefix, where both have one, too ("Base.Stay").
		public bool IsName(string name)
		{
			if (state == null || name == null)
			{
				return false;
			}
			int a = name.LastIndexOf('.'), b = state.LastIndexOf('.');
			if (name.Substring(a + 1) != state.Substring(b + 1))
			{
				return false;
			}
			return a < 0 || b < 0 || name == state;
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly Dictionary<int, string> states = new Dictionary<int, string>();
		readonly Dictionary<int, float> stateTimes = new Dictionary<int, float>();
		public float speed = 1;

		/// <summary>
		/// A trigger stays set until ResetTrigger; Unity clears it when a transition consumes it,
		/// and this stub has no transitions.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters[name] = false; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0; }

		public void Play(string stateName, int layer = -1, float normalizedTime = 0)
		{
			// Layer -1 maps to layer 0, and the normalizedTime argument is ignored: the state
			// always restarts from the current time.
			states[Math.Max(layer, 0)] = stateName;
			stateTimes[Math.Max(layer, 0)] = Time.time;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			string s;
			states.TryGetValue(layerIndex, out s);
			float since;
			stateTimes.TryGetValue(layerIndex, out since);
			// Unlike Unity's fraction of the state's length, this normalizedTime is the seconds
			// since Play, so 0.5 s after Play it reads 0.5 whatever the clip.
			return new AnimatorStateInfo { state = s, normalizedTime = Time.time - since };
		}

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			string s;
			if (!states.TryGetValue(layerIndex, out s))
			{
				return new AnimatorClipInfo[0];
			}
			return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = s.Substring(s.LastIndexOf('.') + 1) }, weight = 1 } };
		}
	}

	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int frequency { get; private set; }
		public int channels { get; private set; }
		public float length { get { return frequency == 0 ? 0 : (float)samples / frequency; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public AudioMixerGroup outputAudioMixerGroup;
		public float volume = 1, pitch = 1, spatialBlend, time;
		public bool mute, loop, playOnAwake = true;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop or Pause, whereas Unity clears it when a non-looping
		/// clip finishes.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class AudioListener : Behaviour { }

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
	}

	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour
	{
		public Camera worldCamera;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		/// <summary>
		/// Empty here, while Unity blends the mixer toward the weighted snapshots over timeToReach
		/// seconds.
		/// </summary>
		public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach) { }
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer;
	}

	public class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer;
	}
}
