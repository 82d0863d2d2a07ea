// Stand-in for the Unity engine: Object, GameObject, Component, MonoBehaviour and Transform, with only
// the members that the game's scripts and the example call. A destroyed object equals null.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public string name { get; set; }

		static bool gone(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !gone(o); }
		public static bool operator ==(Object a, Object b) { return gone(a) || gone(b) ? gone(a) && gone(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Copies a GameObject with its children and components into the scene; references
		/// inside the copy point at the copy's own objects.</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			// Only a GameObject can be copied here; Unity also instantiates a single component
			// together with its object.
			GameObject copy = Copy((GameObject)(Object)original, map);
			copy.name += "(Clone)";
			foreach (Component k in map.Values.OfType<Component>())
				for (Type t = k.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(k) is Object v && map.TryGetValue(v, out Object mine))
							f.SetValue(k, mine);
			return (T)(Object)copy;
		}

		static GameObject Copy(GameObject o, Dictionary<Object, Object> map)
		{
			var g = new GameObject(o.name) { tag = o.tag, active = o.active };
			g.transform.position = o.transform.position;
			g.transform.rotation = o.transform.rotation;
			map[o] = g;
			map[o.transform] = g.transform;
			foreach (Component c in o.components.Skip(1))
			{
				var k = (Component)c.MemberwiseClone();
				k.gameObject = g;
				g.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in o.transform.children)
				Copy(child.gameObject, map).transform.SetParent(g.transform);
			return g;
		}

		/// <summary>Takes the object and its children out of the scene and its parent.</summary>
		public static void Destroy(Object obj)
		{
			// This accepts only a GameObject and removes it at once, whereas Unity also destroys
			// components and waits until the end of the frame.
			var go = (GameObject)obj;
			go.transform.Detach();
			go.Kill();
		}

		/// <summary>Finds active scene objects only.</summary>
		public static Object FindObjectOfType(Type type) { return Engine.Active().FirstOrDefault(type.IsInstanceOfType); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.roots.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only the flag changes here; Unity would also call OnEnable or OnDisable on the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool value) { active = value; }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		/// <summary>Adds the component and calls its Awake at once.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			// Awake runs here even on an inactive object; Unity waits until the object is first
			// activated.
			Engine.Send(c, "Awake");
			return c;
		}

		internal void Kill()
		{
			destroyed = true;
			components.ForEach(c => c.destroyed = true);
			transform.children.ForEach(c => c.gameObject.Kill());
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		internal readonly List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform value)
		{
			Detach();
			parent = value;
			if (value)
				value.children.Add(this);
			else
				Engine.roots.Add(gameObject);
		}

		internal void Detach()
		{
			if (parent)
				parent.children.Remove(this);
			else
				Engine.roots.Remove(gameObject);
			parent = null;
		}
	}
}
