// Stand-in for Unity's engine media (textures, materials, renderers, animation, audio, particles, lights, cameras, colliders): not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture {
		Color32[] pixels;
		public Texture2D (int width, int height) : this(width, height, TextureFormat.RGBA32, true) {}
		/// <summary>
		/// Format, mipmap and linear are ignored in this stub, which keeps one level of 32-bit
		/// colours, unlike Unity, where they set the format, mip chain and colour space.
		/// </summary>
		public Texture2D (int width, int height, TextureFormat format, bool mipmap, bool linear = false) { Resize(width, height); }
		public bool Resize (int width, int height) { this.width = width; this.height = height; pixels = new Color32[width * height]; return true; }
		int Index (int x, int y) => ((y % height + height) % height) * width + (x % width + width) % width;
		public Color32[] GetPixels32 (int miplevel = 0) => (Color32[])pixels.Clone();
		public void SetPixels32 (Color32[] colors, int miplevel = 0) => Array.Copy(colors, pixels, pixels.Length);
		public Color[] GetPixels (int x, int y, int blockWidth, int blockHeight, int miplevel = 0) {
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = pixels[(y + j) * width + x + i];
			return block;
		}
		public void SetPixels (int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel = 0) {
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
		}
		public Color GetPixel (int x, int y) => pixels[Index(x, y)];
		/// <summary>
		/// Apply does nothing in this stub, unlike Unity, where it uploads the changed pixels to
		/// the GPU.
		/// </summary>
		public void Apply (bool updateMipmaps = true, bool makeNoLongerReadable = false) {}
	}

	public class Shader : Object {
		static Dictionary<string, Shader> loaded = new Dictionary<string, Shader>();
		/// <summary>
		/// Any name yields a shader here, made on first request and then reused, unlike Unity,
		/// where Shader.Find returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find (string name) {
			if (!loaded.TryGetValue(name, out Shader s)) loaded[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;
		internal Renderer owner;
		/// <summary>
		/// The shader argument is ignored in this stub, unlike Unity, where the material uses it.
		/// </summary>
		public Material (Shader shader) {}
		public Material (Material source) { color = source.color; mainTexture = source.mainTexture; name = source.name; }
	}

	public class Renderer : Component {
		Material[] shared = new Material[0];
		public Material[] sharedMaterials { get => (Material[])shared.Clone(); set => shared = (Material[])value.Clone(); }
		Material Own (int i) {
			Material m = shared[i];
			if (m != null && m.owner != this) shared[i] = m = new Material(m) { name = m.name + " (Instance)", owner = this };
			return m;
		}
		public Material[] materials {
			get { for (int i = 0; i < shared.Length; i++) Own(i); return sharedMaterials; }
			set => sharedMaterials = value;
		}
	}
	public class MeshRenderer : Renderer {}

	public enum WrapMode { Default = 0, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationCurve {
		internal float end;
		/// <summary>
		/// Only the later time is kept and both values are dropped, unlike Unity, where the curve
		/// holds two keys that can be evaluated.
		/// </summary>
		public static AnimationCurve Linear (float timeStart, float valueStart, float timeEnd, float valueEnd) => new AnimationCurve { end = Math.Max(timeStart, timeEnd) };
	}

	public class AnimationClip : Object {
		public float length { get; private set; }
		public WrapMode wrapMode;
		// The clip lasts as long as its longest curve; the curve's values are not played (no skinning here).
		public void SetCurve (string relativePath, Type type, string propertyName, AnimationCurve curve) => length = Math.Max(length, curve.end);
	}

	public class AnimationState {
		public string name;
		public AnimationClip clip;
		public int layer;
		public WrapMode wrapMode;
		public float speed = 1, weight, time;
		public bool enabled;
		internal float fadeIn, fadeOut;
		public float length => clip.length;
	}

	public class Animation : Behaviour, IEnumerable {
		List<AnimationState> states = new List<AnimationState>();
		public bool playAutomatically = true;
		public AnimationState this[string name] => states.Find(s => s.name == name);
		public void AddClip (AnimationClip clip, string newName) {
			AnimationState s = this[newName];
			if (s == null) states.Add(s = new AnimationState { name = newName });
			s.clip = clip;
			s.wrapMode = clip.wrapMode;
		}
		public IEnumerator GetEnumerator () => states.ToArray().GetEnumerator();
		public bool IsPlaying (string name) => this[name]?.enabled == true;
		static void Halt (AnimationState s) { s.enabled = false; s.time = s.weight = s.fadeIn = s.fadeOut = 0; }
		public void Stop () => states.ForEach(Halt);
		public void Stop (string name) { AnimationState s = this[name]; if (s != null) Halt(s); }
		public void CrossFade (string name, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) => Start(name, fadeLength, mode);
		bool Start (string name, float fade, PlayMode mode) {
			AnimationState s = this[name];
			if (s == null) { Debug.LogWarning("Animation: no state named " + name + ", nothing played"); return false; }
			foreach (AnimationState o in states)
				if (o != s && o.enabled && (mode == PlayMode.StopAll || o.layer == s.layer)) {
					o.fadeIn = 0;
					if (fade > 0) o.fadeOut = 1 / fade; else Halt(o);
				}
			s.enabled = true;
			s.fadeOut = 0;
			if (fade > 0) s.fadeIn = 1 / fade; else { s.fadeIn = 0; s.weight = 1; }
			return true;
		}
		protected internal override void OnFrame () {
			if (!enabled) return;
			float dt = Time.deltaTime;
			foreach (AnimationState s in states) {
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.fadeIn > 0 && (s.weight = Mathf.Min(1, s.weight + dt * s.fadeIn)) >= 1) s.fadeIn = 0;
				bool ended = s.wrapMode != WrapMode.Loop && s.wrapMode != WrapMode.PingPong && s.wrapMode != WrapMode.ClampForever && (s.speed < 0 ? s.time <= 0 : s.time >= s.length);
				if (ended || s.fadeOut > 0 && (s.weight -= dt * s.fadeOut) <= 0) Halt(s);
			}
		}
	}

	public class AudioClip : Object {
		public int samples, frequency;
		public float length => frequency > 0 ? (float)samples / frequency : 0;
		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, time;
		public bool isPlaying { get; private set; }
		public void Play () { if (isPlaying) time = 0; isPlaying = clip != null; }
		public void Stop () { isPlaying = false; time = 0; }
		protected internal override void OnFrame () {
			if (!isPlaying || !enabled) return;
			time += Time.deltaTime;
			if (time >= clip.length) Stop();
		}
	}

	public class AudioListener : Behaviour {
		public static float volume = 1;
	}

	public class ParticleSystem : Component {
		public Color startColor = Color.white;
		public bool isPlaying { get; private set; }
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
	}

	public class ParticleEmitter : Component {
		public float minSize = 0.1f, maxSize = 0.1f;
	}

	public class Light : Behaviour {
		public Color color = Color.white;
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60, nearClipPlane = 0.3f;
		public float aspect => (float)Screen.width / Screen.height;
		public Ray ScreenPointToRay (Vector3 pos) {
			float tan = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 local = new Vector3((pos.x / Screen.width * 2 - 1) * tan * aspect, (pos.y / Screen.height * 2 - 1) * tan, 1);
			Quaternion rot = transform.rotation;
			return new Ray(transform.position + rot * (local * nearClipPlane), rot * local);
		}
	}

	public class Collider : Component {
		/// <summary>
		/// The base collider never reports a hit in this stub, unlike Unity, where each collider
		/// tests the ray against its shape.
		/// </summary>
		public virtual bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return false; }
	}

	public class CapsuleCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f, height = 2;
		public int direction = 1;
		public override bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance) {
			// hitInfo stays default even on a hit here, unlike Unity, which fills in the point,
			// normal, distance and collider.
			hitInfo = default;
			Vector3 s = transform.lossyScale, axis = direction == 0 ? Vector3.right : direction == 1 ? Vector3.up : Vector3.forward;
			float sx = Mathf.Abs(s.x), sy = Mathf.Abs(s.y), sz = Mathf.Abs(s.z);
			float along = direction == 0 ? sx : direction == 1 ? sy : sz;
			float r = radius * (direction == 0 ? Mathf.Max(sy, sz) : direction == 1 ? Mathf.Max(sx, sz) : Mathf.Max(sx, sy));
			float half = Mathf.Max(height * along / 2 - r, 0);
			Vector3 c = transform.TransformPoint(center), d = transform.rotation * axis, a = c - d * half, b = c + d * half;
			Vector3 ro = ray.origin, rd = ray.direction, ba = b - a, oa = ro - a;
			float baba = Vector3.Dot(ba, ba), bard = Vector3.Dot(ba, rd), baoa = Vector3.Dot(ba, oa), t = -1;
			float qa = baba - bard * bard, qb = baba * Vector3.Dot(rd, oa) - baoa * bard, qc = baba * Vector3.Dot(oa, oa) - baoa * baoa - r * r * baba;
			float h = qb * qb - qa * qc;
			if (h >= 0 && qa > 1e-9f) {
				t = (-qb - Mathf.Sqrt(h)) / qa;
				float y = baoa + t * bard;
				if (y <= 0 || y >= baba) t = -1;
			}
			if (t < 0) {
				foreach (Vector3 end in new[] { a, b }) {
					Vector3 oc = ro - end;
					float hb = Vector3.Dot(rd, oc), hc = Vector3.Dot(oc, oc) - r * r, hh = hb * hb - hc;
					if (hh < 0) continue;
					float te = -hb - Mathf.Sqrt(hh);
					if (te >= 0 && (t < 0 || te < t)) t = te;
				}
			}
			if (t < 0 || t > maxDistance || (ro - ClosestOnSegment(a, b, ro)).sqrMagnitude < r * r) return false;
			return true;
		}
		static Vector3 ClosestOnSegment (Vector3 a, Vector3 b, Vector3 p) {
			Vector3 ab = b - a;
			float len = Vector3.Dot(ab, ab);
			return len > 0 ? a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len) : a;
		}
	}
}
