// Stand-in for the Unity engine's services (UnityEngine): application, time, input, screen,
// player prefs, web requests, logging, resources, social platform and the attributes scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using StandIn;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public enum RuntimePlatform { LinuxPlayer, Android }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }
	public enum KeyCode { Escape, UpArrow, DownArrow, LeftArrow, RightArrow, R, W, S, A, D }

	public static class Application
	{
		internal static int loadedLevelIndex;
		public static int loadedLevel { get { return loadedLevelIndex; } }
		public static int targetFrameRate;
		public static RuntimePlatform platform { get { return Host.Platform; } }
		public static NetworkReachability internetReachability { get { return Host.Reachability; } }
		public static string version { get { return Host.Version; } }
		public static bool isWebPlayer { get { return false; } }
		public static string srcValue { get { return ""; } }
		public static string absoluteURL { get { return ""; } }
		/// <summary>
		/// Always English here, unlike Unity, which reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		internal static void Restart() { loadedLevelIndex = 0; targetFrameRate = -1; }

		public static void LoadLevel(int index) { Host.RequestLoad(index, null, false); }
		public static void LoadLevel(string name) { Host.RequestLoad(Host.SceneIndexes[name], name, false); }
		public static void LoadLevelAdditive(string name) { Host.RequestLoad(Host.SceneIndexes[name], name, true); }
		/// <summary>
		/// The URL is only recorded in Host.OpenedUrls; unlike Unity, nothing is opened.
		/// </summary>
		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
		/// <summary>
		/// Quit only counts calls in Host.QuitCount, unlike Unity, where a built player exits.
		/// </summary>
		public static void Quit() { Host.QuitCount++; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get { return Host.Frame; } }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		internal static void Restart() { deltaTime = time = realtimeSinceStartup = timeSinceLevelLoad = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }

		internal static void Advance(float scaled, float real)
		{
			deltaTime = scaled;
			time += scaled;
			timeSinceLevelLoad += scaled;
			realtimeSinceStartup += real;
		}
	}

	public static class Input
	{
		static string Name(KeyCode key)
		{
			switch (key)
			{
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				case KeyCode.LeftArrow: return "left";
				case KeyCode.RightArrow: return "right";
				default: return key.ToString().ToLowerInvariant();
			}
		}

		public static bool GetKey(string name) { return Host.Held.Contains(name); }
		public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
		public static bool GetKeyDown(KeyCode key) { return Host.Down.Contains(Name(key)); }
		public static bool GetMouseButton(int button) { return Host.Mouse.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return Host.MouseDown.Contains(button); }
		public static string inputString { get { return Host.InputString; } }
		public static int touchCount { get { return Host.TouchCount; } }

		/// <summary>Keyboard axes: -1, 0 or 1 from the held keys.</summary>
		public static float GetAxisRaw(string axis)
		{
			if (axis == "Horizontal") return (GetKey("d") || GetKey("right") ? 1 : 0) - (GetKey("a") || GetKey("left") ? 1 : 0);
			if (axis == "Vertical") return (GetKey("w") || GetKey("up") ? 1 : 0) - (GetKey("s") || GetKey("down") ? 1 : 0);
			// An axis name other than Horizontal or Vertical gives 0 here, unlike Unity, which
			// throws for an axis that is not set up.
			return 0;
		}

		/// <summary>
		/// The same as GetAxisRaw here, with no smoothing, unlike Unity, whose GetAxis eases toward
		/// the raw value over frames.
		/// </summary>
		public static float GetAxis(string axis) { return GetAxisRaw(axis); }
	}

	public static class Screen
	{
		public static int width { get { return Host.ScreenWidth; } }
		public static int height { get { return Host.ScreenHeight; } }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in device"; } }
	}

	/// <summary>Keys with string, int or float values, written to the file at Host.PrefsPath on Save.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		internal static void Load()
		{
			values = new Dictionary<string, object>();
			if (Host.PrefsPath == null || !File.Exists(Host.PrefsPath)) return;
			foreach (var e in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(Host.PrefsPath)))
				values[e.Key] = e.Value[0] == "s" ? e.Value[1] : e.Value[0] == "i" ? int.Parse(e.Value[1], CultureInfo.InvariantCulture) : (object)float.Parse(e.Value[1], CultureInfo.InvariantCulture);
		}

		public static void Save()
		{
			if (Host.PrefsPath == null) return;
			var data = values.ToDictionary(e => e.Key, e => new[] { e.Value is string ? "s" : e.Value is int ? "i" : "f", Convert.ToString(e.Value, CultureInfo.InvariantCulture) });
			File.WriteAllText(Host.PrefsPath, JsonSerializer.Serialize(data));
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static float GetFloat(string key) { return values.TryGetValue(key, out object v) && v is float f ? f : 0f; }
	}

	/// <summary>A real HTTP GET; a coroutine that yields it resumes once it is done.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly Task<string> request;

		public WWW(string url) { request = client.GetStringAsync(url); }

		internal bool Wait() { try { request.Wait(TimeSpan.FromSeconds(20)); } catch (AggregateException) { } return isDone; }

		public bool isDone { get { return request.IsCompleted; } }
		public string text { get { return request.Status == TaskStatus.RanToCompletion ? request.Result : ""; } }
	}

	/// <summary>The console: plain logs are not shown; an error is kept in Host.Errors, as the console shows it.</summary>
	public static class Debug
	{
		/// <summary>
		/// Discards the message, unlike Unity, which writes it to the console and log.
		/// </summary>
		public static void Log(object message) { }
		public static void LogError(object message) { Host.Errors.Add(Convert.ToString(message)); Console.Error.WriteLine(message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
	}

	/// <summary>Gives what the host registered under a path, else a blank placeholder of the asked type named after it.</summary>
	public static class Resources
	{
		/// <summary>
		/// A path with nothing registered still returns an object here, unlike Unity, whose
		/// Resources.Load returns null for a missing asset.
		/// </summary>
		public static Object Load(string path) { return Host.Resource(path, typeof(GameObject)); }
		public static Object Load(string path, Type type) { return Host.Resource(path, type); }
	}

	public static class Social
	{
		static ISocialPlatform active;

		/// <summary>Unity's own local platform until another is activated: nobody signs in there.</summary>
		class Local : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser { get { return this; } }
			public bool authenticated { get { return false; } }
			public string id { get { return ""; } }
			public string userName { get { return ""; } }
			public void Authenticate(Action<bool> callback) { callback(false); }
			public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
			public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
			public void ShowLeaderboardUI() { }
		}

		public static ISocialPlatform Active { get { return active ?? (active = new Local()); } set { active = value; } }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	/// <summary>Immediate-mode GUI: draws nothing; a button is pressed while the host holds its text in Host.GuiPress.</summary>
	public static class GUI
	{
		public static void Label(Rect position, string text) { }
		public static void Box(Rect position, string text) { }
		public static bool Button(Rect position, string text) { return text == Host.GuiPress; }
		public static bool RepeatButton(Rect position, string text) { return text == Host.GuiPress; }
	}

	public static class GUILayout
	{
		public static void Box(string text) { }
	}

	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	/// <summary>
	/// The type argument is ignored, and AddComponent never adds the required component, unlike
	/// Unity, which adds it along with the component.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string id { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowLeaderboardUI();
	}
}
