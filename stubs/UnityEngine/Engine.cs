// A stand-in for the Unity engine: a plain level of objects that a host runs frame by frame, not a
// rebuild of the engine. PlayerLoop, Application.levels, Input.Press and PlayerPrefs.DeleteAll are
// the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject
	{
		internal static List<GameObject> level = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		
		public GameObject()
		{
			transform = AddComponent<Transform>();
			level.Add(this);
		}
		
		public Transform transform { get; }
		
		public bool activeSelf { get; private set; } = true;
		
		internal bool live => activeSelf && (transform.parent == null || transform.parent.gameObject.live);
		
		/// <summary>
		/// Deactivating stops the coroutines of the object's behaviours.
		/// </summary>
		public void SetActive(bool value)
		{
			if (!value)
			{
				foreach (var behaviour in components.OfType<MonoBehaviour>())
				{
					behaviour.routines.Clear();
				}
			}
			activeSelf = value;
		}
		
		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	}
	
	public class Component
	{
		public GameObject gameObject { get; internal set; }
		
		public Transform transform => gameObject.transform;
		
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}
	
	public class Transform : Component
	{
		private List<Transform> children = new List<Transform>();
		
		public Transform parent { get; private set; }
		
		public Vector3 position { get; set; }
		
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
		
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		
		public void Rotate(float x, float y, float z)
		{
			localRotation = localRotation * Quaternion.Euler(x, y, z);
		}
		
		public Transform GetChild(int index) => children[index];
		
		public void SetParent(Transform newParent)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}
	}
	
	public class MonoBehaviour : Component
	{
		internal bool started;
		internal List<Routine> routines = new List<Routine>();
		
		/// <summary>
		/// Runs the coroutine to its first yield at once.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			var entry = new Routine { steps = routine };
			routines.Add(entry);
			entry.Advance(this);
		}
	}
	
	internal class Routine
	{
		internal IEnumerator steps;
		internal int frame;
		internal float wake;
		
		/// <summary>
		/// Resumes it; a null yield waits for the next frame, a WaitForSeconds until Time.time has
		/// passed its end.
		/// </summary>
		internal void Advance(MonoBehaviour owner)
		{
			if (!steps.MoveNext())
			{
				owner.routines.Remove(this);
				return;
			}
			frame = Time.frameCount;
			wake = steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
		}
	}
	
	public class WaitForSeconds
	{
		internal float seconds;
		
		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
	
	public class Material
	{
		public Color color { get; set; } = Color.white;
	}
	
	public class Renderer : Component
	{
		public Material material { get; set; } = new Material();
	}
	
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}
	
	public class Sprite
	{
	}
	
	public class Collider : Component
	{
	}
	
	public class TextMesh : Component
	{
		public string text { get; set; }
	}
	
	public class AudioSource : Component
	{
		private float level = 1;
		
		public float volume { get => level; set => level = Mathf.Clamp01(value); }
		
		public bool isPlaying { get; private set; }
		
		public void Play()
		{
			isPlaying = true;
		}
	}
	
	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();
	}
	
	public struct Bounds
	{
		public Vector3 min;
		public Vector3 max;
	}
	
	public class Mesh
	{
		private Vector3[] points = new Vector3[0];
		
		/// <summary>
		/// Hands out and takes copies.
		/// </summary>
		public Vector3[] vertices { get => (Vector3[])points.Clone(); set => points = (Vector3[])value.Clone(); }
		
		public int[] triangles { get; set; } = new int[0];
		
		public Vector3[] normals { get; private set; } = new Vector3[0];
		
		public Bounds bounds { get; private set; }
		
		public void RecalculateNormals()
		{
			var sums = new Vector3[points.Length];
			for (var i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 face = Vector3.Cross(points[triangles[i + 1]] - points[triangles[i]], points[triangles[i + 2]] - points[triangles[i]]);
				for (var k = i; k < i + 3; k++)
				{
					sums[triangles[k]] = sums[triangles[k]] + face;
				}
			}
			normals = sums.Select(sum => sum.normalized).ToArray();
		}
		
		public void RecalculateBounds()
		{
			bounds = new Bounds
			{
				min = new Vector3(points.Min(p => p.x), points.Min(p => p.y), points.Min(p => p.z)),
				max = new Vector3(points.Max(p => p.x), points.Max(p => p.y), points.Max(p => p.z)),
			};
		}
	}
	
	public static class Time
	{
		public static float time { get; internal set; }
		
		public static float deltaTime { get; internal set; }
		
		public static int frameCount { get; internal set; }
	}
	
	public static class Input
	{
		private static HashSet<int> down = new HashSet<int>();
		private static HashSet<int> pressed = new HashSet<int>();
		
		public static bool GetMouseButtonDown(int button) => down.Contains(button);
		
		/// <summary>
		/// The host's tap: the button is down in the next frame.
		/// </summary>
		public static void Press(int button)
		{
			pressed.Add(button);
		}
		
		internal static void NextFrame()
		{
			down = pressed;
			pressed = new HashSet<int>();
		}
	}
	
	public static class PlayerPrefs
	{
		private static Dictionary<string, int> ints = new Dictionary<string, int>();
		
		public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out var value) ? value : defaultValue;
		
		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}
		
		public static void DeleteAll()
		{
			ints.Clear();
		}
	}
	
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
	
	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}
	
	public static class Screen
	{
		public static int width { get; private set; }
		
		public static int height { get; private set; }
		
		public static bool fullScreen { get; private set; }
		
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}
	
	public static class Application
	{
		/// <summary>
		/// The levels the build holds: each name's action builds that level's objects.
		/// </summary>
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static Action next;
		
		public static int targetFrameRate { get; set; } = -1;
		
		/// <summary>
		/// The current level is replaced at the end of this frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			if (levels.TryGetValue(name, out var build))
			{
				next = build;
			}
			else
			{
				Debug.Log("Level '" + name + "' couldn't be loaded because it is not in the build.");
			}
		}
	}
	
	/// <summary>
	/// The host's frame: Start and Update, coroutines, triggers, LateUpdate, then a level load.
	/// Two live objects with a Collider touch while less than 1 apart, and each behaviour on both
	/// gets OnTriggerEnter(the other's Collider) once as they start to touch.
	/// </summary>
	public static class PlayerLoop
	{
		private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		
		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;
			Input.NextFrame();
			Send(Behaviours(Live()), "Update");
			foreach (var behaviour in Behaviours(Live()))
			{
				foreach (var routine in behaviour.routines.ToArray())
				{
					if (behaviour.routines.Contains(routine) && routine.frame < Time.frameCount && Time.time >= routine.wake)
					{
						routine.Advance(behaviour);
					}
				}
			}
			Collider[] colliders = Live().OfType<Collider>().ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (var i = 0; i < colliders.Length; i++)
			{
				for (var k = i + 1; k < colliders.Length; k++)
				{
					if (Vector3.Distance(colliders[i].transform.position, colliders[k].transform.position) < 1)
					{
						now.Add((colliders[i], colliders[k]));
						if (!touching.Contains((colliders[i], colliders[k])))
						{
							Send(Behaviours(colliders[i].gameObject.components), "OnTriggerEnter", colliders[k]);
							Send(Behaviours(colliders[k].gameObject.components), "OnTriggerEnter", colliders[i]);
						}
					}
				}
			}
			touching = now;
			Send(Behaviours(Live()), "LateUpdate");
			if (Application.next != null)
			{
				Action build = Application.next;
				Application.next = null;
				GameObject.level.Clear();
				build();
			}
		}
		
		/// <summary>
		/// Empties the level and sets the clock and input back.
		/// </summary>
		public static void Clear()
		{
			GameObject.level.Clear();
			touching.Clear();
			Application.next = null;
			Time.time = 0;
			Time.frameCount = 0;
			Input.NextFrame();
			Input.NextFrame();
		}
		
		private static Component[] Live() => GameObject.level.Where(o => o.live).SelectMany(o => o.components).ToArray();
		
		private static MonoBehaviour[] Behaviours(IEnumerable<Component> components) => components.OfType<MonoBehaviour>().ToArray();
		
		/// <summary>
		/// Calls the message by name on each behaviour still live, after its Start; a Start that
		/// returns IEnumerator runs as a coroutine.
		/// </summary>
		private static void Send(MonoBehaviour[] behaviours, string message, params object[] args)
		{
			foreach (var behaviour in behaviours.Where(b => b.gameObject.live))
			{
				if (!behaviour.started)
				{
					behaviour.started = true;
					if (Call(behaviour, "Start") is IEnumerator start)
					{
						behaviour.StartCoroutine(start);
					}
				}
				Call(behaviour, message, args);
			}
		}
		
		private static object Call(MonoBehaviour behaviour, string message, params object[] args)
		{
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			return method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}
}
