// Stand-in for the Unity engine's value types and static services (a host program that is not
// rebuilt here): only the members that src/ calls, with Unity's meaning.
using System;
using System.Net;
using Host;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }

		/// <summary>
		/// Prints components in the invariant general format, such as RGBA(0.5, 1, 0.5, 1); Unity's
		/// own Color prints three decimals for each.
		/// </summary>
		public override string ToString() { return FormattableString.Invariant($"RGBA({r}, {g}, {b}, {a})"); }
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public enum TextAnchor { UpperLeft }

	public enum KeyCode { Escape }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Mathf
	{
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static int Clamp(int value, int min, int max) { return Math.Clamp(value, min, max); }
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
		public static float Round(float f) { return MathF.Round(f); }
		public static int RoundToInt(float f) { return (int)MathF.Round(f); }
		public static int FloorToInt(float f) { return (int)MathF.Floor(f); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>The upper bound is excluded.</summary>
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed portrait size, unlike Unity, which reports the real display.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
		public static int sleepTimeout;
	}

	public static class Time
	{
		/// <summary>
		/// Starts at one sixtieth of a second and is a plain settable field; Unity's deltaTime is
		/// read-only and measured each frame.
		/// </summary>
		public static float deltaTime = 1f / 60;
		public static float timeScale = 1f;
	}

	public static class Input
	{
		public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Escape && Engine.backKey; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(Convert.ToString(message)); }
	}

	public class WWW
	{
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
	}

	/// <summary>Labels drawn in OnGUI are kept for the screen print, with their colour.</summary>
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static Color contentColor = Color.white;

		public static void Label(Rect position, string text) { Engine.labels.Add(text + " " + contentColor); }
	}
}
