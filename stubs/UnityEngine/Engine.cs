// Stand-in for the Unity engine's player loop: the part of the engine that the start program
// drives. It keeps the live objects, wakes scripts by reflection as Unity does (Awake and OnEnable
// once a scene is fully built, Start before the first Update, then Update and LateUpdate each
// frame), loads scenes from the builders the start program registers, and feeds the player's
// touches to Input. Not part of Unity's API.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Component> pendingAwake = new List<Component>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		static int buildDepth;
		static bool inFrame;
		static string pendingScene;

		/// <summary>Every exception a script threw during a callback, as Unity's console shows them.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>Where Debug.Log writes.</summary>
		public static TextWriter Log = Console.Out;

		internal static GameObject[] Objects { get { return objects.ToArray(); } }

		/// <summary>The live objects, for the start program's show command.</summary>
		public static IEnumerable<GameObject> AllObjects { get { return objects.Where(o => !o.destroyed).ToArray(); } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Runs a builder with waking deferred until it has set every field, as a scene
		/// file is loaded whole before its scripts wake.</summary>
		public static void Build(Action build)
		{
			BeginBuild();
			try { build(); }
			finally { EndBuild(); }
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++) { Frame(); }
		}

		public static void Frame()
		{
			inFrame = true;
			Time.frameCount++;
			Input.BeginFrame();
			var snapshot = behaviours.ToArray();
			foreach (var m in snapshot)
			{
				if (!m.started && Live(m)) { m.started = true; Call(m, "Start"); }
			}
			foreach (var m in snapshot) { if (m.started && Live(m)) { Call(m, "Update"); } }
			foreach (var m in snapshot) { if (m.started && Live(m)) { Call(m, "LateUpdate"); } }
			Input.EndFrame();
			behaviours.RemoveAll(m => m.destroyed);
			inFrame = false;
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				DoLoad(scene, false);
			}
		}

		/// <summary>A finger goes down at this screen point (it moves there if already down).</summary>
		public static void Touch(float x, float y) { Input.Press(new Vector2(x, y)); }

		/// <summary>The finger leaves the screen.</summary>
		public static void Release() { Input.Release(); }

		/// <summary>Ends the run as Unity does on quit: OnApplicationQuit, then PlayerPrefs saved.</summary>
		public static void Quit()
		{
			foreach (var m in behaviours.ToArray()) { if (!m.destroyed && m.awoken) { Call(m, "OnApplicationQuit"); } }
			PlayerPrefs.Save();
		}

		static bool Live(MonoBehaviour m)
		{
			return !m.destroyed && m.awoken && m.enabled && m.gameObject.activeInHierarchy;
		}

		internal static void LoadLevel(string name, bool additive)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.Log("Scene '" + name + "' is not registered; nothing is loaded.");
				return;
			}
			if (inFrame && !additive) { pendingScene = name; return; }
			DoLoad(name, additive);
		}

		static void DoLoad(string name, bool additive)
		{
			if (!additive)
			{
				foreach (var go in objects.ToArray())
				{
					if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) { go.DestroyTree(); }
				}
				Application.loadedLevelName = name;
			}
			Build(scenes[name]);
		}

		internal static void BeginBuild() { buildDepth++; }

		internal static void EndBuild()
		{
			if (--buildDepth > 0) { return; }
			var pending = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (var c in pending)
			{
				if (!c.destroyed && !c.awoken && c.gameObject.activeInHierarchy) { Wake(c); }
			}
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void Unregister(GameObject go) { objects.Remove(go); }

		internal static void Added(Component c)
		{
			if (!(c is MonoBehaviour m)) { return; }
			behaviours.Add(m);
			if (buildDepth > 0) { pendingAwake.Add(c); return; }
			if (c.gameObject.activeInHierarchy) { Wake(c); }
		}

		static void Wake(Component c)
		{
			c.awoken = true;
			Call(c, "Awake");
			if (!c.destroyed && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy) { Call(c, "OnEnable"); }
		}

		/// <summary>An object is about to be switched off, or has just been switched on.</summary>
		internal static void Notify(GameObject go, bool activating)
		{
			if (!go.activeInHierarchy) { return; }
			foreach (var c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour m) || m.destroyed) { continue; }
				if (activating)
				{
					if (!m.awoken) { if (buildDepth == 0) { Wake(m); } }
					else if (m.enabled) { Call(m, "OnEnable"); }
				}
				else if (m.awoken && m.enabled) { Call(m, "OnDisable"); }
			}
			foreach (var child in go.transform.children.ToArray()) { Notify(child.gameObject, activating); }
		}

		/// <summary>Calls a message method with no argument, logging what it throws as Unity does.</summary>
		internal static void Call(Component c, string methodName)
		{
			var method = FindMessage(c.GetType(), methodName, null);
			if (method == null) { return; }
			try { method.Invoke(c, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		/// <summary>The method a message reaches: one taking the value, else one taking nothing.</summary>
		internal static MethodInfo FindMessage(Type type, string methodName, object value)
		{
			var key = (type, methodName);
			MethodInfo[] candidates;
			if (!methodCache.TryGetValue(key, out candidates))
			{
				var found = new List<MethodInfo>();
				for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					found.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == methodName && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
				}
				candidates = found.ToArray();
				methodCache[key] = candidates;
			}
			if (value != null)
			{
				var withValue = candidates.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
				if (withValue != null) { return withValue; }
			}
			return candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
		}
	}
}
