// Stand-in for the game engine (not the engine itself): camera math, sound, animation, particles,
// images and the web request. Nothing is drawn or heard; what plays is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;
		public Color backgroundColor;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get { return Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); }
		}

		/// <summary>
		/// Always projects orthographically and ignores the camera's rotation, whatever
		/// orthographic holds; Unity uses the camera's full projection and rotation.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (s.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, c.y + (s.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + s.z);
		}

		/// <summary>
		/// The ray always points along positive z from the orthographic point; Unity derives its
		/// direction from the camera's projection and rotation.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), new Vector3(0, 0, 1)); }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float spatialBlend;
		private bool looping;
		private float playingUntil;

		public bool isPlaying { get { return looping || playingUntil > Time.realtimeSinceStartup + 1e-5f; } }

		private void Sound(AudioClip c)
		{
			if (c == null) return;
			Engine.Print("sound " + gameObject.name + ": " + c.name);
			playingUntil = Math.Max(playingUntil, Time.realtimeSinceStartup + c.length);
		}

		public void Play()
		{
			Sound(clip);
			looping = loop && clip != null;
		}
		public void PlayOneShot(AudioClip c) { Sound(c); }
		public void Stop()
		{
			looping = false;
			playingUntil = 0;
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationState
	{
		public string name;
		public int layer;
		public float weight;
		public float speed = 1f;
		public WrapMode wrapMode;
		/// <summary>
		/// A state lasts one second unless length is set; Unity takes the length from the clip.
		/// </summary>
		public float length = 1f;
		internal bool playing;
		internal float startTime;
		internal bool IsPlaying
		{
			get { return playing && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.ClampForever || wrapMode == WrapMode.PingPong || Time.time - startTime < length); }
		}
	}

	// Legacy animation: states are made on first use; Play stops the other states of the same layer.
	public class Animation : Behaviour
	{
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get {
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}

		/// <summary>
		/// Returns true even for a name with no clip behind it; Unity returns false when there is
		/// no such animation.
		/// </summary>
		public bool Play(string name)
		{
			AnimationState s = this[name];
			foreach (AnimationState other in states.Values) if (other.layer == s.layer) other.playing = false;
			s.playing = true;
			s.startTime = Time.time;
			return true;
		}
		public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.IsPlaying; }
		public void Stop(string name) { AnimationState s; if (states.TryGetValue(name, out s)) s.playing = false; }
		public void Stop() { foreach (AnimationState s in states.Values) s.playing = false; }

		internal override Component CloneFor(GameObject owner)
		{
			Animation copy = (Animation)base.CloneFor(owner);
			copy.states = new Dictionary<string, AnimationState>();
			return copy;
		}
	}

	// Keeps the parameters and prints each trigger; the host calls what the state machine's events would.
	public class Animator : Behaviour
	{
		public List<string> triggers = new List<string>();
		private Dictionary<string, int> integers = new Dictionary<string, int>();

		public void SetTrigger(string name)
		{
			triggers.Add(name);
			Engine.Print("animator " + gameObject.name + ": " + name);
		}
		public void SetInteger(string name, int value) { integers[name] = value; }
		public int GetInteger(string name) { int v; return integers.TryGetValue(name, out v) ? v : 0; }

		internal override Component CloneFor(GameObject owner)
		{
			Animator copy = (Animator)base.CloneFor(owner);
			copy.triggers = new List<string>();
			copy.integers = new Dictionary<string, int>();
			return copy;
		}
	}

	public class ParticleSystem : Component
	{
		public bool loop;
		public bool enableEmission = true;
		private bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play()
		{
			playing = true;
			Engine.Print("particles " + gameObject.name);
		}
		public void Stop() { playing = false; }
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
		public Material(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, name = texture.name };
		}
	}

	public enum TextureFormat { ARGB32, RGB24 }

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		public Texture2D(int width, int height) { this.width = width; this.height = height; name = string.Empty; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		// Reads the size from a PNG header; the pixels are not kept.
		public bool LoadImage(byte[] data)
		{
			// Only PNG data is accepted here, where Unity also loads JPG data and replaces the
			// texture's pixels.
			if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}

		internal static byte[] BlankPng(int width, int height)
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true)) {
				byte[] row = Enumerable.Repeat((byte)255, 1 + width * 3).ToArray();
				row[0] = 0;
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			Put(header, 0, width);
			Put(header, 4, height);
			header[8] = 8;
			header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void Put(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		private static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			Put(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xffffffff;
			foreach (byte b in head.Skip(4).Concat(data)) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			Put(tail, 0, (int)~crc);
			s.Write(tail, 0, 4);
		}
	}

	public class Canvas : Behaviour { }

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
	}

	public class GUIStyle { }

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// Draws nothing; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
	}

	// A real HTTP POST of the form; a coroutine that yields it waits for the answer.
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		private readonly System.Threading.Tasks.Task<HttpResponseMessage> request;
		private string body, failure;
		private bool finished;

		public WWW(string url, WWWForm form) { request = client.PostAsync(url, new FormUrlEncodedContent(form.fields)); }

		public bool isDone { get { return finished || request.IsCompleted; } }
		public string text { get { Wait(); return body ?? string.Empty; } }
		public string error { get { Wait(); return failure; } }

		internal void Wait()
		{
			if (finished) return;
			finished = true;
			try {
				HttpResponseMessage answer = request.GetAwaiter().GetResult();
				body = answer.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!answer.IsSuccessStatusCode) failure = (int)answer.StatusCode + " " + answer.ReasonPhrase;
			} catch (Exception e) {
				failure = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}
	}
}
