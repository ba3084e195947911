// Stand-in for the Unity engine's runtime services the scripts call: Time (one frame = 1/60 s),
// Debug, Screen, Application (scenes come from Engine's registered builders), PlayerPrefs (kept
// in a file in the data folder), Input with touches from Engine, Camera, ParticleSystem,
// AudioSource and BoxCollider. Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// The frame time is fixed at 1/60 s in this stub, while Unity's deltaTime is the measured
		/// length of the last frame, so the frame counts in the tests stand for exact times.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
		public static int frameCount { get; internal set; }
		public static float time { get { return frameCount / 60f; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log.WriteLine(message); }
		public static void LogWarning(object message) { Engine.Log.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Engine.Log.WriteLine("Error: " + message); }
		public static void LogException(Exception exception)
		{
			Engine.Exceptions.Add(exception);
			Engine.Log.WriteLine("Exception: " + exception);
		}
	}

	public static class Screen
	{
		public static int width = 480;
		public static int height = 800;
	}

	public static class Application
	{
		public static int targetFrameRate = 60;
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get; internal set; } = string.Empty;

		/// <summary>The data folder: the GAME_DATA_DIR setting, else a folder under the user's
		/// local application data.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
				{
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "block-game");
				}
				Directory.CreateDirectory(dir);
				return Path.GetFullPath(dir);
			}
		}

		public static void LoadLevel(string name) { Engine.LoadLevel(name, false); }
		public static void LoadLevelAdditive(string name) { Engine.LoadLevel(name, true); }
	}

	/// <summary>Player settings kept in PlayerPrefs.json in the data folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
						: new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			JsonElement e;
			return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			JsonElement e;
			return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = JsonSerializer.SerializeToElement(value); }
		public static void SetString(string key, string value) { Values[key] = JsonSerializer.SerializeToElement(value); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>One finger, pressed and released through Engine.Touch and Engine.Release; as on
	/// Android, the finger also counts as mouse button 0.</summary>
	public static class Input
	{
		static bool pressPending, releasePending, touching;
		static Vector2 target, position;
		static TouchPhase phase;

		public static int touchCount { get { return touching ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			// The index is ignored here, so any index gives the single finger; Unity's GetTouch
			// throws for an index outside the current touches.
			return new Touch { position = position, phase = phase };
		}

		public static bool GetMouseButtonUp(int button) { return button == 0 && touching && phase == TouchPhase.Ended; }

		internal static void Press(Vector2 point)
		{
			if (!touching) { pressPending = true; }
			target = point;
		}

		internal static void Release() { if (touching || pressPending) { releasePending = true; } }

		internal static void BeginFrame()
		{
			if (pressPending)
			{
				pressPending = false;
				touching = true;
				phase = TouchPhase.Began;
				position = target;
			}
			else if (touching && releasePending)
			{
				releasePending = false;
				phase = TouchPhase.Ended;
			}
			else if (touching)
			{
				phase = target.x != position.x || target.y != position.y ? TouchPhase.Moved : TouchPhase.Stationary;
				position = target;
			}
		}

		internal static void EndFrame() { if (touching && phase == TouchPhase.Ended) { touching = false; } }
	}

	/// <summary>An orthographic camera; one world unit is one screen pixel at the default size.</summary>
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 400f;

		/// <summary>
		/// Any Camera found counts as main in this stub; Unity's Camera.main is the first enabled
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return FindObjectOfType<Camera>(); } }

		float PixelsPerUnit { get { return Screen.height * rect.height / 2f / orthographicSize; } }

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 d = world - transform.position;
			return new Vector3(d.x * PixelsPerUnit + Screen.width * (rect.x + rect.width / 2f),
				d.y * PixelsPerUnit + Screen.height * (rect.y + rect.height / 2f), world.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			Vector3 c = transform.position;
			return new Vector3((screen.x - Screen.width * (rect.x + rect.width / 2f)) / PixelsPerUnit + c.x,
				(screen.y - Screen.height * (rect.y + rect.height / 2f)) / PixelsPerUnit + c.y, screen.z);
		}
	}

	/// <summary>A particle effect; it counts as playing for startLifetime seconds after Play.</summary>
	public class ParticleSystem : Component
	{
		public float startLifetime = 1f;
		public Color startColor = Color.white;
		float playStarted = -1f;

		public void Play() { playStarted = Time.time; }
		/// <summary>
		/// Clear does nothing in this stub, whereas Unity's removes the live particles; isPlaying
		/// still follows the last Play and startLifetime.
		/// </summary>
		public void Clear() { }
		public bool isPlaying { get { return playStarted >= 0f && time < startLifetime; } }
		public float time { get { return playStarted < 0f ? 0f : Time.time - playStarted; } }
	}

	public class AudioSource : Behaviour
	{
		public void Play() { }
		public void Stop() { }
	}

	public class BoxCollider : Behaviour { }
}
