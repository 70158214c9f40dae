// Stand-in for the Unity engine's player loop: the host side that Unity itself would be.
// It loads scenes through a loader the host registers, steps frames and carries the settings
// (screen, platform, reachability, input) that a device would give. Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	public static class Host
	{
		internal static readonly List<GameObject> Live = new List<GameObject>();
		internal static readonly List<Invocation> Invokes = new List<Invocation>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<(Object target, float at)> destroys = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static int building;
		static (int index, string name, bool additive)? pendingLoad;
		static float fixedTime;
		static System.Threading.Thread mainThread;
		internal static bool BuildingPrefab;
		internal static int Frame;
		internal static bool EndOfFrame;

		/// <summary>Builds the scene a load asks for: the scene's index and, for loads by name, its name.</summary>
		public static Action<int, string> Loader;
		public static Dictionary<string, int> SceneIndexes = new Dictionary<string, int> { { "_Menu", 0 } };
		public static float FrameTime = 0.02f;
		public static int ScreenWidth = 1280, ScreenHeight = 720;
		public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string Version = "1.0";
		public static string PrefsPath;
		public static readonly List<string> OpenedUrls = new List<string>();
		public static int QuitCount;
		public static readonly List<string> Errors = new List<string>();
		internal static readonly HashSet<string> Held = new HashSet<string>(), Down = new HashSet<string>();
		internal static readonly HashSet<int> Mouse = new HashSet<int>(), MouseDown = new HashSet<int>();
		public static string InputString = "";
		public static string GuiPress;
		public static int TouchCount;

		internal class Invocation { public MonoBehaviour owner; public string method; public float at; }

		/// <summary>Empties the world and the stand-ins' memory; prefs are read again from PrefsPath.</summary>
		public static void Reset(string prefsPath = null)
		{
			foreach (GameObject g in Live.ToList()) DestroyNow(g);
			Live.Clear(); Invokes.Clear(); routines.Clear(); destroys.Clear(); resources.Clear();
			pendingLoad = null; Loader = null; building = 0; Frame = 0; fixedTime = 0; mainThread = null;
			Time.Restart();
			Application.Restart();
			Held.Clear(); Down.Clear(); Mouse.Clear(); MouseDown.Clear(); InputString = ""; GuiPress = null; TouchCount = 0;
			ScreenWidth = 1280; ScreenHeight = 720; FrameTime = 0.02f; Platform = RuntimePlatform.LinuxPlayer;
			Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			OpenedUrls.Clear(); QuitCount = 0; Errors.Clear();
			PrefsPath = prefsPath;
			PlayerPrefs.Load();
			Social.Active = null;
			GooglePlayGames.PlayGamesPlatform.Restart();
			Parse.ParseObject.Restart(); Parse.ParseUser.Restart();
			lock (Parse.ParseAnalytics.events) Parse.ParseAnalytics.events.Clear();
			Soomla.Store.StoreEvents.Restart(); Soomla.Store.StoreInventory.Restart();
			Soomla.Store.SoomlaStore.initializations = Soomla.Store.SoomlaStore.restores = 0;
			GoogleMobileAds.Api.InterstitialAd.loads = GoogleMobileAds.Api.InterstitialAd.shows = GoogleMobileAds.Api.InterstitialAd.destroys = 0;
			AdBuddizBinding.shownAds = 0;
			GiftizBinding.giftizButtonState = GiftizBinding.GiftizButtonState.OFF;
			GiftizBinding.buttonClicks = GiftizBinding.missionsCompleted = 0; GiftizBinding.purchases = 0;
			EasyJoystick.Restart();
			NGUITools.soundVolume = 1f;
		}

		// ---------------- scenes ----------------

		/// <summary>Loads a scene now, as Unity does at startup: the build creates its objects, which then wake.</summary>
		public static void LoadScene(int index, Action build, bool additive = false)
		{
			if (!additive)
			{
				foreach (GameObject g in Live.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
				Application.loadedLevelIndex = index;
				Time.timeSinceLevelLoad = 0;
			}
			Build(build);
		}

		/// <summary>Creates objects whose scripts wake together once the build is done, as a scene's do.</summary>
		public static void Build(Action build)
		{
			int first = Live.Count;
			building++;
			try { build?.Invoke(); }
			finally { building--; }
			if (building == 0) foreach (GameObject g in Live.Skip(first).ToList()) Wake(g);
		}

		/// <summary>An object kept out of the scene, for Instantiate or Resources.Load to copy.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build = null)
		{
			BuildingPrefab = true;
			try { var g = new GameObject(name, true); build?.Invoke(g); return g; }
			finally { BuildingPrefab = false; }
		}

		public static void AddResource(string path, Object resource) { resources[path] = resource; }

		internal static Object Resource(string path, Type type)
		{
			if (resources.TryGetValue(path, out Object found)) return found;
			// A path never added gives a blank object named after the path, where Unity's
			// Resources.Load gives null for a missing resource.
			Object blank = type == typeof(GameObject) ? Prefab(path) : (Object)Activator.CreateInstance(type);
			blank.name = path;
			return blank;
		}

		internal static void RequestLoad(int index, string name, bool additive) { pendingLoad = (index, name, additive); }

		// ---------------- frames ----------------

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) StepOne();
		}

		public static void Run(float seconds)
		{
			Step(Mathf.CeilToInt(seconds / FrameTime - 0.001f));
		}

		/// <summary>Steps frames until the condition holds; false when maxFrames pass first.</summary>
		public static bool StepUntil(Func<bool> condition, int maxFrames = 3000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				StepOne();
			}
			return condition();
		}

		static void StepOne()
		{
			mainThread = System.Threading.Thread.CurrentThread;
			Frame++;
			float dt = FrameTime * Time.timeScale;
			Time.Advance(dt, FrameTime);
			RunStarts();
			fixedTime += dt;
			// At most 50 fixed steps run in one frame; Unity bounds the catch-up through
			// Time.maximumDeltaTime instead.
			for (int n = 0; fixedTime >= Time.fixedDeltaTime && n < 50; n++)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = dt;
			Broadcast("Update");
			ResumeRoutines();
			foreach (Invocation inv in Invokes.Where(i => i.at <= Time.time).ToList())
			{
				Invokes.Remove(inv);
				if (inv.owner != null && inv.owner.gameObject.activeInHierarchy) Call(inv.owner, inv.method, null, false);
			}
			Broadcast("LateUpdate");
			Broadcast("OnGUI");
			EndOfFrame = true;
			ResumeRoutines();
			EndOfFrame = false;
			Down.Clear(); MouseDown.Clear(); InputString = "";
			foreach (var d in destroys.Where(d => d.at <= Time.time).ToList())
			{
				destroys.Remove(d);
				DestroyNow(d.target);
			}
			if (pendingLoad.HasValue)
			{
				var load = pendingLoad.Value;
				pendingLoad = null;
				LoadScene(load.index, () => Loader?.Invoke(load.index, load.name), load.additive);
			}
		}

		/// <summary>The thread that steps frames is the main thread; engine objects throw when changed from another.</summary>
		internal static void RequireMainThread(string member)
		{
			// Before the first stepped frame, and again after Reset, no thread is recorded, so
			// calls from any thread pass; Unity checks the thread from the start.
			if (mainThread != null && System.Threading.Thread.CurrentThread != mainThread)
				throw new InvalidOperationException(member + " can only be called from the main thread.");
		}

		// ---------------- input ----------------

		public static void Hold(string key) { Held.Add(key); Down.Add(key); }
		public static void Release(string key) { Held.Remove(key); }
		public static void HoldMouse(int button) { Mouse.Add(button); MouseDown.Add(button); }

		// ---------------- life cycle ----------------

		static IEnumerable<MonoBehaviour> Behaviours(GameObject g) { return g.components.OfType<MonoBehaviour>().Where(b => !b.destroyed); }

		static void Wake(GameObject g)
		{
			if (g.destroyed || !g.activeInHierarchy) return;
			foreach (MonoBehaviour b in Behaviours(g).ToList())
			{
				if (b.awoken) continue;
				b.awoken = true;
				Call(b, "Awake", null, false);
				if (b.enabled && !b.destroyed) Call(b, "OnEnable", null, false);
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (building == 0 && !c.gameObject.isPrefab) Wake(c.gameObject);
		}

		internal static void Created(GameObject root)
		{
			if (building == 0) foreach (Transform t in root.transform.Subtree().ToList()) Wake(t.gameObject);
		}

		internal static void ActivationChanged(GameObject g, bool nowActive)
		{
			if (g.isPrefab || building > 0) return;
			if (nowActive)
			{
				foreach (MonoBehaviour b in Behaviours(g).ToList())
				{
					if (!b.awoken) { b.awoken = true; Call(b, "Awake", null, false); }
					if (b.enabled && !b.destroyed) Call(b, "OnEnable", null, false);
				}
			}
			else
			{
				foreach (MonoBehaviour b in Behaviours(g).ToList())
				{
					if (b.awoken && b.enabled) Call(b, "OnDisable", null, false);
					routines.RemoveAll(r => r.owner == b);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b is MonoBehaviour m && m.awoken && m.gameObject.activeInHierarchy) Call(m, m.enabled ? "OnEnable" : "OnDisable", null, false);
		}

		internal static void ScheduleDestroy(Object target, float t) { destroys.Add((target, Time.time + t)); }

		static void DestroyNow(Object target)
		{
			if (target.destroyed) return;
			if (target is GameObject g)
			{
				foreach (Transform t in g.transform.Subtree().Reverse().ToList())
				{
					foreach (Component c in t.gameObject.components.Where(c => !(c is Transform)).ToList()) DestroyNow(c);
					t.gameObject.destroyed = t.destroyed = true;
					Live.Remove(t.gameObject);
				}
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			}
			else if (target is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c is MonoBehaviour b && b.awoken)
				{
					if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable", null, false);
					Call(b, "OnDestroy", null, false);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				routines.RemoveAll(r => r.owner == c);
				Invokes.RemoveAll(i => i.owner == c);
			}
			else target.destroyed = true;
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour b in Running().Where(b => !b.started).ToList())
			{
				if (!Ready(b)) continue;
				b.started = true;
				object result = Call(b, "Start", null, false);
				if (result is IEnumerator e) StartRoutine(b, e);
			}
		}

		static IEnumerable<MonoBehaviour> Running() { return Live.ToList().Where(g => g.activeInHierarchy).SelectMany(Behaviours); }
		static bool Ready(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Running().Where(b => b.started).ToList())
				if (Ready(b) && Method(b.GetType(), message) != null) Call(b, message, null, false);
		}

		// ---------------- messages ----------------

		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[(type, name)] = found;
		}

		/// <summary>Calls a script's method by name, public or not; an exception is logged as Unity does.</summary>
		internal static object Call(MonoBehaviour target, string name, object value, bool hasValue)
		{
			MethodInfo m = Method(target.GetType(), name);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { hasValue ? Convert(value, ps[0].ParameterType) : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>As in Unity, an inactive object receives no message.</summary>
		internal static void Send(GameObject g, string name, object value, bool hasValue, bool require)
		{
			if (!g.activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour b in Behaviours(g).ToList())
			{
				if (Method(b.GetType(), name) == null) continue;
				received = true;
				object result = Call(b, name, value, hasValue);
				if (result is IEnumerator e) StartRoutine(b, e);
			}
			if (!received && require) Debug.LogError("SendMessage " + name + " has no receiver on " + g.name);
		}

		internal static void LogException(Exception e)
		{
			Errors.Add(e.ToString());
			Console.Error.WriteLine(e);
		}

		// ---------------- coroutines ----------------

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			var c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			routines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopRoutines(MonoBehaviour owner, string methodName) { routines.RemoveAll(r => r.owner == owner && r.methodName == methodName); }

		static void Advance(Coroutine c)
		{
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); c.stack.Clear(); break; }
				if (!more) { c.stack.Pop(); continue; }
				if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitingOn = top.Current;
				c.frame = Frame;
				c.atEnd = EndOfFrame;
				if (top.Current is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				return;
			}
			c.done = true;
			routines.Remove(c);
		}

		static void ResumeRoutines()
		{
			foreach (Coroutine c in routines.ToList())
			{
				if (c.done || !routines.Contains(c)) continue;
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { routines.Remove(c); continue; }
				bool ready;
				switch (c.waitingOn)
				{
					case WaitForEndOfFrame _: ready = EndOfFrame && !(c.frame == Frame && c.atEnd); break;
					case WaitForSeconds _: ready = !EndOfFrame && c.frame < Frame && Time.time >= c.resumeAt - 1e-5f; break;
					case WWW www: ready = !EndOfFrame && www.Wait(); break;
					case Coroutine other: ready = !EndOfFrame && other.done; break;
					default: ready = !EndOfFrame && c.frame < Frame; break;
				}
				if (ready) Advance(c);
			}
		}
	}
}

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal int frame;
		internal bool atEnd, done;
		internal float resumeAt;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
