// Stand-in for the Unity engine: its value types, maths, random numbers, attributes, and the sprite,
// collider, sound and canvas components. Sprites and clips are named blank placeholders; no real sound.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion Euler(Vector3 euler)
		{
			return new Quaternion { eulerAngles = new Vector3(wrap(euler.x), wrap(euler.y), wrap(euler.z)) };
		}
		static float wrap(float angle) { return (angle % 360 + 360) % 360; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public static Color red { get { return new Color { r = 1, a = 1 }; } }
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Exp(float power) { return (float)Math.Exp(power); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		/// <summary>Leaves out max.</summary>
		public static int Range(int min, int max) { return random.Next(min, max); }
		/// <summary>Includes max.</summary>
		public static float Range(float min, float max) { return min + (max - min) * random.Next((1 << 24) + 1) / (1 << 24); }
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class ExecuteInEditMode : Attribute { }

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class Collider2D : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		/// <summary>Whether a box of the given size centred on the point overlaps this one.</summary>
		internal bool Holds(Vector3 point, Vector2 extent)
		{
			Vector3 p = transform.position;
			return Math.Abs(point.x - p.x) <= (size.x + extent.x) / 2 && Math.Abs(point.y - p.y) <= (size.y + extent.y) / 2;
		}
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool mute, playOnAwake, loop;
		bool played;

		/// <summary>True only for a looping source once played.</summary>
		public bool isPlaying { get { return loop && played; } }

		public void Play()
		{
			played = true;
			if (!mute)
				Console.WriteLine("♪ " + clip.name);
		}
	}

	public class Canvas : Component
	{
		/// <summary>There is no layout here, so this has nothing to do.</summary>
		public static void ForceUpdateCanvases() { }
	}
}
