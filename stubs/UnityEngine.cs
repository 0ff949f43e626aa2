// Stand-in for the Unity engine (UnityEngine), not the engine: a plain object model, frame loop,
// scene loading and saved settings, just enough for the game's scripts to run under the console
// host in example/. Nothing is drawn or heard. Engine is the host's side: scene builders, frames
// and released keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Pending = (double due, int frame, UnityEngine.MonoBehaviour owner, System.Action run);

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Pending> pending = new List<Pending>();
		internal static double time;
		static int frame;

		/// <summary>One frame: Start once on each new enabled behaviour, Update on each enabled one, then the due Invokes and coroutine steps.</summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			time += deltaTime;
			frame++;
			var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in live.Where(b => !b.started && b.enabled && !b.gameObject.destroyed).ToList()) { b.started = true; Call(b, "Start"); }
			foreach (var b in live) if (b.started && b.enabled && !b.gameObject.destroyed) Call(b, "Update");
			Predicate<Pending> due = e => e.due <= time && e.frame < frame;
			var ready = pending.FindAll(due);
			pending.RemoveAll(due);
			foreach (var e in ready) if (!e.owner.gameObject.destroyed) e.run();
			keysUp.Clear();
		}

		internal static object Call(object target, string method) =>
			target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);

		internal static void Later(MonoBehaviour owner, float delay, Action run) => pending.Add((time + delay, frame, owner, run));

		internal static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext()) Later(owner, routine.Current is WaitForSeconds w ? w.seconds : 0, () => Step(owner, routine));
		}
	}

	public class Object
	{
		public virtual string name { get; set; }

		public static void Destroy(Object obj)
		{
			// Unity delays Destroy to the end of the frame and accepts components; this stub
			// destroys at once and throws InvalidCastException for anything that is not a
			// GameObject.
			var go = (GameObject)obj;
			go.transform.parent = null;
			Remove(go);
		}

		static void Remove(GameObject go)
		{
			go.destroyed = true;
			Engine.objects.Remove(go);
			foreach (var child in go.transform.children.ToList()) Remove(child.gameObject);
		}

		public static Object Instantiate(Object original)
		{
			var source = (GameObject)original;
			var copy = new GameObject(source.name + "(Clone)");
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localEulerAngles = source.transform.localEulerAngles;
			copy.transform.localScale = source.transform.localScale;
			// Only components are shallow-copied, and Awake is not called; Unity clones the whole
			// child hierarchy and runs Awake on the copy.
			foreach (var c in source.components.Skip(1))
			{
				var k = (Component)c.Copy();
				k.gameObject = copy;
				copy.components.Add(k);
			}
			return copy;
		}

		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed, kept;

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => activeSelf = value;
		/// <summary>
		/// Unity's GameObject.Find also takes "parent/child" paths; this stub only compares whole
		/// names.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			Engine.Call(c, "Awake");
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// This stub includes inactive children, whereas Unity's default leaves them out.
		/// </summary>
		public T[] GetComponentsInChildren<T>() =>
			components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		internal object Copy() => MemberwiseClone();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
		public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));
		public void Invoke(string methodName, float time) => Engine.Later(this, time, () => Engine.Call(this, methodName));
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localScale = new Vector3(1, 1, 1), localEulerAngles;

		public Transform parent
		{
			get => parentTransform;
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}

		public Vector3 eulerAngles => parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles;

		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/')) t = t?.children.FirstOrDefault(c => c.name == part);
			return t;
		}

		public Transform FindChild(string name) => Find(name);

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			var e = localEulerAngles + eulers;
			localEulerAngles = new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z));
		}

		/// <summary>Turns about a vertical axis through point (the only axis the scripts use).</summary>
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			double r = angle * Math.PI / 180, cos = Math.Cos(r), sin = Math.Sin(r);
			var d = localPosition - point;
			localPosition = point + new Vector3((float)(d.x * cos + d.z * sin), d.y, (float)(d.z * cos - d.x * sin));
			Rotate(axis * angle, Space.World);
		}

		static float Wrap(float degrees) => (degrees % 360 + 360) % 360;
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public enum Space { World, Self }
	public enum KeyCode { Escape }

	public static class Time { public static float deltaTime; }
	public static class Mathf { public static float Abs(float f) => Math.Abs(f); }
	public static class Input { public static bool GetKeyUp(KeyCode key) => Engine.keysUp.Contains(key); }
	public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

	/// <summary>Kept in memory for the run; a missing key, or one saved as another type, reads 0.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> saved = new Dictionary<string, object>();
		public static int GetInt(string key) => saved.GetValueOrDefault(key) is int i ? i : 0;
		public static float GetFloat(string key) => saved.GetValueOrDefault(key) is float f ? f : 0;
		public static void SetInt(string key, int value) => saved[key] = value;
		public static void SetFloat(string key, float value) => saved[key] = value;
		public static void DeleteAll() => saved.Clear();
	}

	public static class Application
	{
		public static string loadedLevelName;

		/// <summary>Every object not kept by DontDestroyOnLoad leaves, then the host's builder for name, if any, makes the scene.</summary>
		public static void LoadLevel(string name)
		{
			foreach (var go in Engine.objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Object.Destroy(go);
			loadedLevelName = name;
			if (Engine.scenes.TryGetValue(name, out var build)) build();
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			// Unlike Unity, the load completes before this returns, and the AsyncOperation carries
			// nothing.
			LoadLevel(name);
			return new AsyncOperation();
		}
	}

	public class AsyncOperation { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume;
		public bool loop;
		double playedAt;
		/// <summary>Seconds since the clip was last started by Play.</summary>
		public float time => (float)(Engine.time - playedAt);
		public void Play() => playedAt = Engine.time;
	}

	public static class Resources
	{
		/// <summary>The clip of that name in the Resources folder beside the build, or null.</summary>
		public static Object Load(string path) =>
			File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav")) ? new AudioClip { name = path } : null;
	}

	public class Camera : Behaviour { }
	public class BoxCollider : Behaviour { }
	public class CharacterController : Behaviour { }

	public class Animation : Behaviour
	{
		string queued;
		public void PlayQueued(string animation) => queued = animation;
		public bool IsPlaying(string name) => queued == name;
	}

	public static class Social
	{
		public static void ShowLeaderboardUI() => Console.WriteLine("Social: leaderboard UI asked for");
		public static void ShowAchievementsUI() => Console.WriteLine("Social: achievements UI asked for");
	}
}
