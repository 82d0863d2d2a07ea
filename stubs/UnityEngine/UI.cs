// Stand-in for the Unity engine's UI and event types (UnityEngine.UI, UnityEngine.Events): only the
// members that the game's scripts and the example call. Nothing is drawn; Engine.Screen lists them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Sprite sprite;
	}

	public class Text : Component
	{
		public string text = "";
		public Color color;
	}

	public class ScrollRect : Component
	{
		public float verticalNormalizedPosition;
	}

	public class Button : Component
	{
		public UnityEvent onClick = new UnityEvent();
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.RemoveAll(c => c == call); }
		public void Invoke() { calls.ToList().ForEach(c => c()); }
	}
}
