// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): the members the game's scripts call, with Unity's lifecycle as the Engine frame driver runs it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		internal bool destroyed;
		string _name;
		public virtual string name { get { return _name; } set { _name = value; } }

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		/// <summary>Takes effect at the end of the frame, as in the engine.</summary>
		public static void Destroy(Object o) { if (o != null) Engine.toDestroy.Add(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.keep = true;
		}

		/// <summary>
		/// The original is cast to GameObject, so passing a component throws InvalidCastException
		/// in this stub, while Unity clones the component's whole GameObject and returns the
		/// matching component of the copy.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone((GameObject)original, position, rotation);
		}

		/// <summary>
		/// T is limited to Component in this stub, while Unity's generic version accepts any Object
		/// type.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Engine.Live().SelectMany(go => go.components).OfType<T>().ToArray();
		}

	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keep, asset, active = true;
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name)
		{
			this.name = name;
			asset = Engine.buildingAsset;
			transform = new Transform();
			Attach(transform);
			if (!asset) Engine.roots.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			active = value;
			if (activeInHierarchy) Engine.AwakeTree(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string typeName) { return AddComponent(Engine.FindType(typeName)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.type) == null) AddComponent(req.type);
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			if (activeInHierarchy) Engine.AwakeTree(this);
			return c;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public T[] GetComponents<T>() where T : class { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

		internal IEnumerable<GameObject> Tree(bool onlyActive)
		{
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				if (!onlyActive || child.gameObject.active)
					foreach (GameObject go in child.gameObject.Tree(onlyActive)) yield return go;
		}

		public T[] GetComponentsInChildren<T>() where T : class { return Tree(true).SelectMany(go => go.GetComponents<T>()).ToArray(); }
		public T GetComponentInChildren<T>() where T : class { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object arg) { SendMessage(method, arg, SendMessageOptions.RequireReceiver); }

		/// <summary>Calls the method of that name on every MonoBehaviour of this object, found on its type or any base type.</summary>
		public void SendMessage(string method, object arg, SendMessageOptions options)
		{
			bool received = false;
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
				received |= Engine.Call(mb, method, arg, false);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + method + " has no receiver!");
		}

		/// <summary>SendMessage to this object and its children, those active only.</summary>
		public void BroadcastMessage(string method, object arg, SendMessageOptions options)
		{
			// The options argument is ignored and each object is sent DontRequireReceiver, so a
			// missing receiver is never reported, while Unity reports an error when
			// RequireReceiver is passed and nothing receives the message.
			foreach (GameObject go in Tree(true).Where(g => g.activeInHierarchy).ToArray())
				go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(go => go.name == name && go.activeInHierarchy); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : class { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string method) { gameObject.SendMessage(method); }
		public void SendMessage(string method, SendMessageOptions options) { gameObject.SendMessage(method, options); }
		public void SendMessage(string method, object arg) { gameObject.SendMessage(method, arg); }
		public void SendMessage(string method, object arg, SendMessageOptions options) { gameObject.SendMessage(method, arg, options); }
		public void BroadcastMessage(string method, object arg, SendMessageOptions options) { gameObject.BroadcastMessage(method, arg, options); }

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public HingeJoint hingeJoint { get { return gameObject.hingeJoint; } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
	}

	public class Transform : Component
	{
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition); }
			set
			{
				if (_parent == null) { localPosition = value; return; }
				Vector3 p = Quaternion.Inverse(_parent.rotation) * (value - _parent.position), s = _parent.lossyScale;
				localPosition = new Vector3(Div(p.x, s.x), Div(p.y, s.y), Div(p.z, s.z));
			}
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		/// <summary>Keeps the world position and rotation, as the engine does.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 pos = position;
				Quaternion rot = rotation;
				if (_parent != null) _parent.children.Remove(this);
				else Engine.roots.Remove(gameObject);
				_parent = value;
				if (value != null) value.children.Add(this);
				else if (!gameObject.asset) Engine.roots.Add(gameObject);
				position = pos;
				rotation = rot;
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void Translate(Vector3 translation, Transform relativeTo)
		{
			position += relativeTo == null ? translation : relativeTo.rotation * translation;
		}

		public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }
	}
}
