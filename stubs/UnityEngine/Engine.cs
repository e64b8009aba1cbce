// Stand-in for the Unity engine's runtime: the frame driver the example host runs (Engine, not a Unity API)
// and the static services the game's scripts call (Time, Debug, Input, Application, Resources, PlayerPrefs,
// LayerMask, Screen, Camera and the attributes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	/// <summary>The host's side of the engine: runs frames, loads scenes, feeds input.</summary>
	public static class Engine
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static int building;
		internal static bool buildingAsset;
		static List<KeyValuePair<string, bool>> loads = new List<KeyValuePair<string, bool>>();
		static Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();
		static Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		public static bool quit;

		public static IEnumerable<string> scenes { get { return SceneFiles.scenes.Keys; } }

		internal static IEnumerable<GameObject> Live() { return roots.ToArray().SelectMany(r => r.Tree(false)); }

		public static void Frame()
		{
			Time.frameCount++;
			MonoBehaviour[] all = Live().SelectMany(go => go.GetComponents<MonoBehaviour>()).ToArray();
			foreach (MonoBehaviour mb in all)
				if (Runs(mb) && !mb.started) { mb.started = true; Call(mb, "Start", null, true); }
			// FixedUpdate runs exactly once per frame here, whereas Unity runs it on a fixed
			// timestep, zero or more times a frame.
			foreach (MonoBehaviour mb in all)
				if (Runs(mb) && mb.started) Call(mb, "FixedUpdate", null, true);
			// Only velocity moves a body in this stub: no gravity, forces or collisions, unlike
			// Unity's physics.
			foreach (Rigidbody body in Live().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Rigidbody>()).ToArray())
				if (!body.isKinematic && (body.transform.parent == null || body.transform.parent.GetComponentInParents<Rigidbody>() == null))
					body.transform.position += body.velocity * Time.deltaTime;
			foreach (MonoBehaviour mb in all)
				if (Runs(mb) && mb.started) Call(mb, "Update", null, true);
			foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
			toDestroy.Clear();
			KeyValuePair<string, bool>[] pending = loads.ToArray();
			loads.Clear();
			foreach (var load in pending)
				try { LoadScene(load.Key, load.Value); }
				catch (Exception e) { Print(e); }
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy; }

		static T GetComponentInParents<T>(this Transform t) where T : class
		{
			for (; t != null; t = t.parent)
				if (t.GetComponent<T>() != null) return t.GetComponent<T>();
			return null;
		}

		internal static void QueueLoad(string name, bool additive) { loads.Add(new KeyValuePair<string, bool>(name, additive)); }

		/// <summary>Builds the scene now; without additive, first destroys every root not kept by DontDestroyOnLoad.</summary>
		public static void LoadScene(string name, bool additive)
		{
			if (!additive)
				foreach (GameObject root in roots.ToArray())
					if (!root.keep) DestroyNow(root);
			Console.WriteLine("load: " + name);
			building++;
			int first = roots.Count;
			try { SceneFiles.scenes[name](); }
			finally { building--; }
			foreach (GameObject root in roots.Skip(first).ToArray())
				if (root.activeInHierarchy) AwakeTree(root);
			// A load asked for while this scene woke follows right after it.
			KeyValuePair<string, bool>[] chained = loads.ToArray();
			loads.Clear();
			foreach (var load in chained) LoadScene(load.Key, load.Value);
		}

		static void DestroyNow(Object o)
		{
			GameObject go = o as GameObject;
			if (go == null)
			{
				o.destroyed = true;
				((Component)o).gameObject.components.Remove((Component)o);
				return;
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			roots.Remove(go);
			foreach (GameObject g in go.Tree(false))
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
		}

		internal static void AwakeTree(GameObject go)
		{
			if (building > 0 || go.asset) return;
			foreach (GameObject g in go.Tree(true).ToArray())
				foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
					if (!mb.awoken && g.activeInHierarchy) { mb.awoken = true; Call(mb, "Awake", null, true); }
		}

		internal static Type FindType(string name) { return typeof(Engine).Assembly.GetType(name); }

		/// <summary>
		/// Calls a message method found on the object's type or a base type, public or not; an exception is printed
		/// when the engine itself called (catch), else it reaches the caller. Returns whether a method was found.
		/// </summary>
		internal static bool Call(MonoBehaviour mb, string method, object arg, bool catchAll)
		{
			string key = mb.GetType().FullName + "." + method;
			MethodInfo[] found;
			if (!methods.TryGetValue(key, out found))
			{
				for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == method && m.GetParameters().Length <= 1).OrderByDescending(m => m.GetParameters().Length).ToArray();
					if (found.Length > 0) break;
				}
				methods[key] = found = found ?? new MethodInfo[0];
			}
			if (found.Length == 0) return false;
			MethodInfo info = found.FirstOrDefault(m => m.GetParameters().Length == (arg == null ? 0 : 1)) ?? found[0];
			object[] args = info.GetParameters().Length == 0 ? null : new object[] { arg };
			try { info.Invoke(mb, args); }
			catch (TargetInvocationException e)
			{
				if (!catchAll) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				Print(e.InnerException);
			}
			return true;
		}

		public static void Print(Exception e)
		{
			string at = (e.StackTrace ?? "").Split('\n').FirstOrDefault() ?? "";
			Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message + " " + at.Trim());
		}

		internal static GameObject Asset(string path)
		{
			GameObject asset;
			if (!assets.TryGetValue(path, out asset))
			{
				buildingAsset = true;
				try { assets[path] = asset = SceneFiles.prefabs[path](); }
				finally { buildingAsset = false; }
			}
			return asset;
		}

		/// <summary>Copies the tree, serialised fields included, pointing references inside the tree at the copies.</summary>
		internal static GameObject Clone(GameObject original, Vector3? position = null, Quaternion? rotation = null)
		{
			var map = new Dictionary<Object, Object>();
			building++;
			GameObject copy;
			try { copy = CloneTree(original, null, map); }
			finally { building--; }
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if ((f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField)))
						{
							object value;
							if (CopyValue(f.GetValue(pair.Key), f.FieldType, map, out value)) f.SetValue(pair.Value, value);
						}
			if (position != null) copy.transform.position = position.Value;
			if (rotation != null) copy.transform.rotation = rotation.Value;
			if (copy.activeInHierarchy) AwakeTree(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name);
			copy.layer = original.layer;
			copy.active = original.active;
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Where(c => !(c is Transform)))
			{
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in original.transform.children)
				CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static bool CopyValue(object value, Type type, Dictionary<Object, Object> map, out object result)
		{
			result = value;
			if (value == null || type.IsValueType || value is string) return true;
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				if (map.TryGetValue(o, out mapped)) result = mapped;
				return true;
			}
			Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
			if (element == null) return false;
			var items = new List<object>();
			foreach (object item in (System.Collections.IEnumerable)value)
			{
				object copied;
				CopyValue(item, element, map, out copied);
				items.Add(copied);
			}
			if (type.IsArray)
			{
				Array array = Array.CreateInstance(element, items.Count);
				for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
				result = array;
			}
			else
			{
				var list = (System.Collections.IList)Activator.CreateInstance(type);
				foreach (object item in items) list.Add(item);
				result = list;
			}
			return true;
		}

		static Dictionary<string, float> inputs = new Dictionary<string, float>();
		static Dictionary<string, int> pressedAt = new Dictionary<string, int>();

		/// <summary>The host sets a button (non-zero is down) or an axis by name; a press counts as down in the next frame.</summary>
		public static void SetInput(string name, float value)
		{
			if (value != 0 && Input.GetAxis(name) == 0) pressedAt[name] = Time.frameCount + 1;
			inputs[name] = value;
		}

		internal static float GetInput(string name)
		{
			float v;
			return inputs.TryGetValue(name, out v) ? v : 0;
		}

		internal static bool PressedNow(string name)
		{
			int frame;
			return GetInput(name) != 0 && pressedAt.TryGetValue(name, out frame) && frame == Time.frameCount;
		}
	}

	public static class Time
	{
		/// <summary>
		/// A fixed step that timeScale never scales here, unlike Unity, where deltaTime varies per
		/// frame and is multiplied by timeScale.
		/// </summary>
		public static float deltaTime = 1f / 60f;
		public static float timeScale = 1;
		public static int frameCount;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Input
	{
		public static bool GetButton(string name) { return Engine.GetInput(name) != 0; }
		public static bool GetButtonDown(string name) { return Engine.PressedNow(name); }
		public static float GetAxis(string name) { return Engine.GetInput(name); }
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static void LoadLevel(string name) { Engine.QueueLoad(name, false); }
		public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, true); }
		public static void Quit() { Engine.quit = true; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.Asset(path); }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static bool showCursor = true;
		/// <summary>
		/// fullscreen is ignored in this stub.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public struct LayerMask
	{
		public static int NameToLayer(string name) { return Array.IndexOf(SceneFiles.layers, name); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < SceneFiles.layers.Length ? SceneFiles.layers[layer] : ""; }
	}

	/// <summary>Keys and values kept in memory; Save writes them to the file, read back at first use.</summary>
	public static class PlayerPrefs
	{
		public static string file = "PlayerPrefs.json";
		static Dictionary<string, string> values;

		static Dictionary<string, string> all
		{
			get
			{
				if (values == null)
					values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				return values;
			}
		}

		public static void SetString(string key, string value) { all[key] = value; }
		public static string GetString(string key) { string v; return all.TryGetValue(key, out v) ? v : ""; }
		public static bool HasKey(string key) { return all.ContainsKey(key); }
		/// <summary>
		/// Values reach the file only through Save here; Unity also writes them when the
		/// application quits.
		/// </summary>
		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(all)); }
	}

	/// <summary>One world unit per pixel around the camera's position.</summary>
	public class Camera : Behaviour
	{
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return transform.position + new Vector3(p.x - Screen.width * 0.5f, p.y - Screen.height * 0.5f, p.z);
		}
	}
}
