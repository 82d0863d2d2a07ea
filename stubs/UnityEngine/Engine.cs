// Stand-in for the Unity engine: the host's side of it (levels, frames, clicks, button presses), the
// screen as a text listing in place of the renderer, and the static services the scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static string pendingLevel;
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static void RegisterLevel(string name, Action build) { levels[name] = build; }

		/// <summary>Makes the object an asset: out of the scene, never updated, found or touched.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.transform.Detach();
			return go;
		}

		static IEnumerable<GameObject> Tree(GameObject g)
		{
			return new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));
		}
		internal static List<GameObject> Scene() { return roots.SelectMany(Tree).ToList(); }
		internal static List<Component> Active()
		{
			return Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
		}

		internal static void Send(Component c, string method, params object[] args)
		{
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		/// <summary>One frame: Start, Update, trigger enters, then a pending level load.</summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			List<MonoBehaviour> behaviours = Active().OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			foreach (MonoBehaviour b in behaviours.Where(b => b && b.gameObject.activeInHierarchy))
				Send(b, "Update");

			List<BoxCollider2D> colliders = Active().OfType<BoxCollider2D>().ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			foreach (BoxCollider2D t in colliders.Where(c => c.isTrigger))
				foreach (BoxCollider2D c in colliders.Where(c => c != t && t.Holds(c.transform.position, c.size)))
					now.Add((c, t));
			foreach ((Collider2D c, Collider2D t) in now.Except(touching).ToList())
			{
				t.gameObject.components.ToList().ForEach(s => Send(s, "OnTriggerEnter2D", c));
				c.gameObject.components.ToList().ForEach(s => Send(s, "OnTriggerEnter2D", t));
			}
			touching = now;
			Input.clicked = false;

			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				roots.ToList().ForEach(Object.Destroy);
				touching.Clear();
				levels[level]();
			}
		}

		/// <summary>The player's click at a point, for one frame.</summary>
		public static void Click(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.clicked = true;
			Frame(1 / 60f);
		}

		/// <summary>Presses the active button of that name, then runs a frame; false when there is none.</summary>
		public static bool Press(string name)
		{
			Button button = Active().OfType<Button>().FirstOrDefault(b => b.gameObject.name == name);
			if (!button)
				return false;
			button.onClick.Invoke();
			Frame(1 / 60f);
			return true;
		}

		/// <summary>What a player sees, one line an object, in scene order.</summary>
		public static string Screen()
		{
			var lines = new List<string>();
			foreach (GameObject g in Scene().Where(g => g.activeInHierarchy))
			{
				var parts = new List<string>();
				Vector3 p = g.transform.position;
				foreach (Component c in g.components)
				{
					if (c is Text text)
						parts.Add("\"" + text.text + "\"" + (text.color.Equals(Color.red) ? " red" : ""));
					if (c is Image image)
						parts.Add("image " + (image.sprite ? image.sprite.name : "-"));
					if (c is SpriteRenderer r && Math.Abs(p.x) <= 10 && Math.Abs(p.y) <= 10)
						parts.Add(string.Format(CultureInfo.InvariantCulture, "sprite {0} at ({1:0.##}, {2:0.##}) z {3}",
							r.sprite ? r.sprite.name : "-", p.x, p.y, Math.Round(g.transform.rotation.eulerAngles.z) % 360));
					if (c is Button)
						parts.Add("button");
					if (c is AudioSource a && a.loop)
						parts.Add(a.mute ? "muted" : a.isPlaying ? "playing" : "stopped");
				}
				if (parts.Count > 0)
					lines.Add(g.name + ": " + string.Join(", ", parts));
			}
			return string.Join(Environment.NewLine, lines);
		}
	}

	public static class Input
	{
		internal static bool clicked;
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && clicked; }
	}

	public static class Application
	{
		/// <summary>At the end of the frame the scene is destroyed and the named level is built.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
	}

	public static class Resources
	{
		static readonly List<(string folder, Object asset)> assets = new List<(string, Object)>();
		public static void Add(string folder, Object asset) { assets.Add((folder, asset)); }

		/// <summary>The assets of type T registered under the folder and its subfolders.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			return assets.Where(a => a.folder == path || a.folder.StartsWith(path + "/")).Select(a => a.asset).OfType<T>().ToArray();
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Physics2D
	{
		/// <summary>The first active collider that holds the point.</summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			return Engine.Active().OfType<BoxCollider2D>().FirstOrDefault(c => c.Holds(point, new Vector2(0, 0)));
		}
	}

	public class Camera : Component
	{
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
		/// <summary>Screen units are world units here.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}
}
