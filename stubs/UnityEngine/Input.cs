// Stand-in for the engine's Input and KeyCode: keys and mouse buttons as the host sets them, frame by frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		private static readonly List<KeyCode> s_ReleaseNext = new List<KeyCode>();
		private static readonly bool[] s_Mouse = new bool[3], s_MouseDown = new bool[3], s_MouseUp = new bool[3];

		public static bool GetKey(KeyCode key) => s_Held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
		public static bool GetMouseButton(int button) => s_Mouse[button];
		public static bool GetMouseButtonDown(int button) => s_MouseDown[button];
		public static bool GetMouseButtonUp(int button) => s_MouseUp[button];

		/// <summary>Host-facing: the key is down and held this frame, and up the next.</summary>
		public static void PressKey(KeyCode key)
		{
			SetKey(key, true);
			s_ReleaseNext.Add(key);
		}

		/// <summary>Host-facing: holds or releases a key; GetKeyDown / GetKeyUp are true for the one frame where it changes.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			if (down ? !s_Held.Add(key) : !s_Held.Remove(key))
				return;
			(down ? s_Down : s_Up).Add(key);
		}

		/// <summary>Host-facing: presses or releases a mouse button (0 the left, a touch); Down / Up are true for the one frame where it changes.</summary>
		public static void SetMouseButton(int button, bool down)
		{
			if (s_Mouse[button] == down)
				return;
			s_Mouse[button] = down;
			(down ? s_MouseDown : s_MouseUp)[button] = true;
		}

		// The end of a frame: the one-frame flags clear and keys pressed with PressKey go up.
		internal static void EndFrame()
		{
			s_Down.Clear();
			s_Up.Clear();
			for (int i = 0; i < 3; i++)
				s_MouseDown[i] = s_MouseUp[i] = false;
			KeyCode[] release = s_ReleaseNext.ToArray();
			s_ReleaseNext.Clear();
			foreach (KeyCode key in release)
				SetKey(key, false);
		}

		internal static void Reset()
		{
			s_Held.Clear();
			s_ReleaseNext.Clear();
			for (int i = 0; i < 3; i++)
				s_Mouse[i] = false;
			EndFrame();
		}
	}
}
