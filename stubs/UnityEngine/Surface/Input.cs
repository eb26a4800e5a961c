// Stands in for UnityEngine.Input, KeyCode, Touch, TouchPhase and TouchScreenKeyboard.
// Headless: keys and the mouse's left button (the finger) are pressed only where a host sets them for a frame
// (KeyPressed, MouseDown/MouseHeld/MouseUp at mousePosition); the finger is also the one touch, as Unity mirrors the
// first touch to the mouse (Began, Moved, Ended). Otherwise nothing is pressed and the pointer rests at the origin.
using System;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		KeypadEnter = 271,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly Touch[] NoTouches = new Touch[0];

		/// <summary>Set by a host around one frame: the key that goes down in it (None: no key).</summary>
		public static KeyCode KeyPressed;
		/// <summary>Set by a host around one frame: the left button (the finger) goes down, stays down, or comes up in it.</summary>
		public static bool MouseDown, MouseHeld, MouseUp;

		public static Vector3 mousePosition { get; set; }
		public static bool anyKey => KeyPressed != KeyCode.None || MouseDown || MouseHeld;
		public static bool anyKeyDown => KeyPressed != KeyCode.None || MouseDown;
		public static int touchCount => MouseDown || MouseHeld || MouseUp ? 1 : 0;
		public static Touch[] touches => touchCount == 0 ? NoTouches : new[] { Finger };

		static Touch Finger => new Touch
		{
			position = mousePosition,
			deltaTime = Time.deltaTime,
			tapCount = 1,
			phase = MouseDown ? TouchPhase.Began : MouseUp ? TouchPhase.Ended : TouchPhase.Moved,
		};
		public static bool touchSupported => false;
		public static bool multiTouchEnabled { get; set; } = true;

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= touchCount) throw new ArgumentException("Index out of bounds.");
			return Finger;
		}

		public static bool GetKey(KeyCode key) => key != KeyCode.None && key == KeyPressed;
		public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == KeyPressed;
		public static bool GetKeyUp(KeyCode key) => false;
		public static bool GetMouseButton(int button) => button == 0 && (MouseDown || MouseHeld);
		public static bool GetMouseButtonDown(int button) => button == 0 && MouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && MouseUp;
		public static float GetAxis(string axisName) => 0f;
		public static float GetAxisRaw(string axisName) => 0f;
		public static bool GetButton(string buttonName) => false;
		public static bool GetButtonDown(string buttonName) => false;
		public static bool GetButtonUp(string buttonName) => false;
	}

	public enum TouchScreenKeyboardType
	{
		Default = 0,
		ASCIICapable = 1,
		NumbersAndPunctuation = 2,
		URL = 3,
		NumberPad = 4,
		PhonePad = 5,
		NamePhonePad = 6,
		EmailAddress = 7,
	}

	/// <summary>The on-screen keyboard. Headless there is none: Open gives an inactive keyboard holding its text.</summary>
	public class TouchScreenKeyboard
	{
		public enum Status { Visible = 0, Done = 1, Canceled = 2, LostFocus = 3 }

		public string text { get; set; }
		public bool active { get; set; }
		public bool done => status == Status.Done;
		public bool wasCanceled => status == Status.Canceled;
		public Status status { get; private set; } = Status.Done;

		public static bool isSupported => false;
		public static bool visible => false;

		TouchScreenKeyboard(string text) { this.text = text ?? ""; }

		public static TouchScreenKeyboard Open(string text) => new TouchScreenKeyboard(text);
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) => new TouchScreenKeyboard(text);
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure) => new TouchScreenKeyboard(text);
	}
}
