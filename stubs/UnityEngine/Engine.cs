// Stand-in for the rest of the Unity engine API the game calls: maths types, time, screen, random, application,
// logging, resources, audio, input, camera, collider and scene loading. Host.cs drives it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector3 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public static class Mathf
	{
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 384 by 640 and settable here, where Unity reports the real display size and
		/// does not let it be set.
		/// </summary>
		public static int width { get; set; } = 384;
		public static int height { get; set; } = 640;
	}

	public static class Random
	{
		private static System.Random mRandom = new System.Random();
		public static float value { get { return (float)mRandom.NextDouble(); } }
		public static int Range(int min, int max) { return mRandom.Next(min, max); }
		/// <summary>
		/// Never returns max here, while Unity's float Range can.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)mRandom.NextDouble() * (max - min); }
		/// <summary>
		/// Reseeds System.Random, so a seed gives other numbers than it would in Unity.
		/// </summary>
		public static void InitState(int seed) { mRandom = new System.Random(seed); }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static int targetFrameRate = -1;
		public static string persistentDataPath { get; internal set; } = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity3d", "ClickGame")).FullName;
		/// <summary>
		/// Only sets a flag that Host reads, where Unity ends the player.
		/// </summary>
		public static void Quit() { Host.quitRequested = true; }
		/// <summary>
		/// Only records the URL, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Host.openedUrls.Add(url); }
		internal static void Log(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message.ToString(), LogType.Log); }
		public static void LogErrorFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Error); }

		private static void Write(string message, LogType type)
		{
			Console.Error.WriteLine(message);
			Application.Log(message, "", type);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class AudioClip : Object { }

	public static class Resources
	{
		// a TextAsset from the output's Resources folder; anything else is a blank placeholder named after the path
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) != typeof(TextAsset))
			{
				var blank = (T)Activator.CreateInstance(typeof(T));
				blank.name = path;
				return blank;
			}
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
			return files.Length == 0 ? null : new TextAsset { name = path, text = File.ReadAllText(files[0]) } as T;
		}
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Plays nothing; it records the clip name and volume in Host.playedSounds, where Unity
		/// plays the clip from a temporary object.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { Host.playedSounds.Add(new KeyValuePair<string, float>(clip.name, volume)); }
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return Host.mTouches.Count; } }
		public static Touch GetTouch(int index) { return Host.mTouches[index]; }
		public static bool GetKeyDown(KeyCode key) { return Host.mKeys.Contains(key); }
	}

	// screen units are world units
	public class Camera : Behaviour
	{
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public class BoxCollider : Component
	{
		public Vector3 size;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// at the end of the frame: every object not kept by DontDestroyOnLoad is destroyed, then the scene is built
		public static void LoadScene(string sceneName) { Host.mSceneToLoad = sceneName; }
	}
}
