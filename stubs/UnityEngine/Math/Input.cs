// Stand-in for the Unity engine (UnityEngine): Input (keys, mouse, touches, accelerometer) fed by the program.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, D = 100, S = 115, W = 119,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}

	// The program sets the state between frames; Host.frame() calls nextFrame() at the end of each frame.
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
		static Touch[] mTouches = new Touch[0];

		public static Vector3 acceleration { get; set; }
		public static Vector3 mousePosition { get; set; }

		public static bool GetKey(KeyCode k) => held.Contains(k);
		public static bool GetKeyDown(KeyCode k) => pressed.Contains(k);
		public static bool GetMouseButton(int b) => false;	// no mouse: the program taps and touches

		public static Touch[] touches => (Touch[])mTouches.Clone();
		public static int touchCount => mTouches.Length;
		public static Touch GetTouch(int i) => mTouches[i];

		// Press or release a key; a press shows in GetKeyDown until the frame ends.
		public static void setKey(KeyCode k, bool down)
		{
			if (down) { if (held.Add(k)) pressed.Add(k); }
			else held.Remove(k);
		}

		// Replaces the touches (none clears them).
		public static void setTouches(params Touch[] t) { mTouches = t == null ? new Touch[0] : (Touch[])t.Clone(); }

		// End of frame: key presses are no longer new; a touch that began or moved is stationary next
		// frame (delta zero); ended or cancelled touches are gone.
		public static void nextFrame()
		{
			pressed.Clear();
			var left = new List<Touch>();
			foreach (Touch t in mTouches)
			{
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
				Touch n = t;
				n.phase = TouchPhase.Stationary;
				n.deltaPosition = Vector2.zero;
				left.Add(n);
			}
			mTouches = left.ToArray();
		}

		// Back to no input at all (Host.reset).
		public static void reset()
		{
			held.Clear(); pressed.Clear();
			mTouches = new Touch[0];
			acceleration = Vector3.zero; mousePosition = Vector3.zero;
		}
	}
}
