// Stand-in of the UnityEngine API (Unity 4) that the game scripts call; not the engine: no picture, no sound.
// This file: time, input, levels, prefs, assets, cameras and rays, colliders, animations, sounds, sprites and text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>The frame's time times timeScale.</summary>
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	/// <summary>The screen is a fixed 800 by 480 pixels.</summary>
	public static class Screen
	{
		public const int width = 800, height = 480;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	public static class Input
	{
		internal static List<Touch> touches = new List<Touch>();
		internal static bool mouseDown, mouseHeld, mouseUp;
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButton(int button) { return button == 0 && (mouseHeld || mouseDown); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		internal static string pending;
		/// <summary>A desktop player unless the host says otherwise.</summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName = "";
		/// <summary>At the end of the frame the scene goes, but what DontDestroyOnLoad keeps.</summary>
		public static void LoadLevel(string name) { pending = name; }
	}

	/// <summary>Kept in memory; Save writes them to the file that the next start reads.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d", "playerprefs.txt");

		/// <summary>The file; setting it reads the prefs from it anew.</summary>
		public static string path { get { return file; } set { file = value; values = null; } }
		static Dictionary<string, object> all
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(file))
						foreach (string[] p in File.ReadAllLines(file).Select(l => l.Split('\t')))
							values[p[0]] = p[1] == "int" ? (object)int.Parse(p[2]) : p[2];
				}
				return values;
			}
		}
		public static int GetInt(string key, int defaultValue = 0) { object v; return all.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return all.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { all[key] = value; }
		public static void SetString(string key, string value) { all[key] = value; }
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			File.WriteAllLines(file, all.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "string") + "\t" + p.Value));
		}
	}

	/// <summary>There is no art here: each load gives a blank asset of the type, named after the path.</summary>
	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = (Object)Activator.CreateInstance(systemTypeInstance);
			asset.name = path;
			return asset;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color)) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color)) { }
	}

	public class ExecuteInEditMode : Attribute { }

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A perspective camera over the fixed screen.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public Ray ScreenPointToRay(Vector3 position)
		{
			float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 d = new Vector3((2 * position.x / Screen.width - 1) * h * Screen.width / Screen.height, (2 * position.y / Screen.height - 1) * h, 1);
			return new Ray(transform.position, transform.rotation * d);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>A box of size around center, turned with its object; the object's scale is not applied.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public class Collision { }

	public static class Physics
	{
		/// <summary>The nearest hit among the box colliders of active objects.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			hitInfo = default(RaycastHit);
			foreach (BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider)))
			{
				if (!box.enabled) continue;
				Quaternion back = Quaternion.Inverse(box.transform.rotation);
				Vector3 o = back * (ray.origin - box.transform.position) - box.center, d = back * ray.direction;
				float near = 0, far = maxDistance;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					float half = box.size[i] / 2;
					if (Math.Abs(d[i]) < 1e-8f)
					{
						if (Math.Abs(o[i]) > half) near = float.PositiveInfinity;
						continue;
					}
					float a = (-half - o[i]) / d[i], b = (half - o[i]) / d[i];
					near = Math.Max(near, Math.Min(a, b));
					far = Math.Min(far, Math.Max(a, b));
				}
				if (near > far) continue;
				hitInfo = new RaycastHit { collider = box, distance = near, point = ray.GetPoint(near) };
				maxDistance = near;
			}
			return hitInfo.collider != null;
		}
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length;
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public class AnimationState
	{
		public float speed = 1, time;
		internal AnimationClip clip;
	}

	/// <summary>A playing clip sends its events' messages at their times and stops at its end.</summary>
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;
		/// <summary>The default clip: the first added.</summary>
		public AnimationClip clip;

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { clip = clip };
			if (this.clip == null) this.clip = clip;
		}
		public AnimationState this[string name] { get { return states[name]; } }
		public bool isPlaying { get { return playing != null; } }
		public bool Play() { return clip != null && Play(states.First(s => s.Value.clip == clip).Key); }
		public bool Play(string animation)
		{
			if (!gameObject.activeInHierarchy || !states.TryGetValue(animation, out playing)) return false;
			playing.time = 0;
			return true;
		}
		public void Stop() { playing = null; }

		internal void advance()
		{
			AnimationState s = playing;
			if (s == null) return;
			float from = s.time;
			s.time += Time.deltaTime * s.speed;
			foreach (AnimationEvent e in s.clip.events.Where(e => e.time > from && e.time <= s.time).ToList())
				if (playing == s) SendMessage(e.functionName);
			if (playing == s && s.time >= s.clip.length) playing = null;
		}
	}

	public class AudioClip : Object { }

	/// <summary>No sound is made; played is the clip it last started.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip, played;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; played = clip; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { played = clip; }
	}

	public class AudioListener : Behaviour { }

	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class TextMesh : Component
	{
		public string text;
	}
}
