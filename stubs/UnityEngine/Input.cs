// A plain stand-in for the Unity engine, which can't be had here: input that the host feeds frame by frame, and the screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Space, F, H, J, K, U, W }

	/// <summary>
	/// Keys, mouse buttons ("mouse 0") and the named buttons (Anchor, GravityRotate, Up, ...) are
	/// held or let go by the host between frames; down and up are the changes since the last frame.
	/// </summary>
	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), last = new HashSet<string>(), now = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static string typed = "", typedNow = "";

		public static Vector3 mousePosition;

		/// <summary>The host holds (true) or lets go (false) a key or button by its name.</summary>
		public static void Hold(string name, bool down) { if (down) held.Add(name); else held.Remove(name); }
		/// <summary>The host sets an axis, which keeps its value until set again.</summary>
		public static void SetAxis(string name, float value) { axes[name] = value; }
		/// <summary>The host types characters, which inputString gives in the next frame.</summary>
		public static void Type(string text) { typed += text; }

		internal static void BeginFrame()
		{
			last = now;
			now = new HashSet<string>(held);
			typedNow = typed;
			typed = "";
		}

		internal static void Reset()
		{
			held.Clear(); last.Clear(); now.Clear(); axes.Clear();
			typed = typedNow = "";
			mousePosition = Vector3.zero;
		}

		static string Name(KeyCode key) { return key.ToString().ToLower(); }

		public static bool anyKey { get { return now.Count > 0; } }
		public static string inputString { get { return typedNow; } }

		public static bool GetKey(string name) { return now.Contains(name); }
		public static bool GetKeyDown(string name) { return now.Contains(name) && !last.Contains(name); }
		public static bool GetKeyUp(string name) { return last.Contains(name) && !now.Contains(name); }
		public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(Name(key)); }
		public static bool GetKeyUp(KeyCode key) { return GetKeyUp(Name(key)); }
		public static bool GetButtonDown(string name) { return GetKeyDown(name); }
		public static bool GetButtonUp(string name) { return GetKeyUp(name); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse " + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp("mouse " + button); }

		public static float GetAxis(string name)
		{
			float v;
			return axes.TryGetValue(name, out v) ? v : 0;
		}
	}

	public static class Screen
	{
		/// <summary>Set by the host.</summary>
		public static int width = 1280, height = 720;
		public static bool lockCursor;
		public static bool showCursor = true;
	}
}
