// Stand-in for the Unity engine (UnityEngine): objects, components and the object tree.
// A plain replacement that lets the game's scripts run; StandIn.Host steps its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
	public class Object
	{
		internal string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original)
		{
			return Instantiate(original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate(original, (Vector3?)position, rotation);
		}

		static Object Instantiate(Object original, Vector3? position, Quaternion rotation = default)
		{
			GameObject source = original is Component c ? c.gameObject : original as GameObject;
			if (source == null) return (Object)original.MemberwiseClone();
			GameObject copy = Cloning.CloneTree(source, position, rotation);
			return original is Component ? copy.GetComponent(original.GetType()) : copy;
		}

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj != null) Host.ScheduleDestroy(obj, t); }

		public static Object[] FindObjectsOfType(Type type)
		{
			IEnumerable<Object> found = type == typeof(GameObject)
				? Host.Live.Where(g => g.activeInHierarchy).Cast<Object>()
				: Host.Live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).Cast<Object>();
			Object[] list = found.ToArray();
			Array typed = Array.CreateInstance(type, list.Length);
			Array.Copy(list, typed, list.Length);
			return (Object[])typed;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool isPrefab;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name) : this(name, Host.BuildingPrefab) { }

		internal GameObject(string name, bool prefab)
		{
			objectName = name;
			isPrefab = prefab;
			transform = new Transform();
			Attach(transform);
			if (!prefab) Host.Live.Add(this);
		}

		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy { get { return !destroyed && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeSelfFlag; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			List<GameObject> tree = transform.Subtree().Select(t => t.gameObject).ToList();
			Dictionary<GameObject, bool> before = tree.ToDictionary(g => g, g => g.activeInHierarchy);
			activeSelfFlag = value;
			foreach (GameObject g in tree) if (before[g] != g.activeInHierarchy) Host.ActivationChanged(g, g.activeInHierarchy);
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in transform.Subtree().ToList()) t.gameObject.SetActive(state);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			Host.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return transform.Subtree().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components).Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }

		public void SendMessage(string methodName) { Host.Send(this, methodName, null, false, true); }
		public void SendMessage(string methodName, object value) { Host.Send(this, methodName, value, true, true); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Host.Send(this, methodName, value, true, options == SendMessageOptions.RequireReceiver); }

		/// <summary>An active object by name, or by "a/b/c" path below an object named a.</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
			foreach (GameObject g in Host.Live.ToList())
			{
				if (g.name != parts[0] || !g.activeInHierarchy) continue;
				Transform found = parts.Length == 1 ? g.transform : g.transform.Find(parts[1]);
				if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that is not defined gives an empty array here, and so null from
		/// FindGameObjectWithTag, unlike Unity, which throws for an undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.Live.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set { if (isEnabled == value) return; isEnabled = value; Host.EnabledChanged(this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			Coroutine started = StartCoroutine((IEnumerator)Host.Call(this, methodName, value, value != null));
			if (started != null) started.methodName = methodName;
			return started;
		}
		/// <summary>Stops this behaviour's coroutines that were started by this method name.</summary>
		public void StopCoroutine(string methodName) { Host.StopRoutines(this, methodName); }
		public void Invoke(string methodName, float time) { Host.Invokes.Add(new Host.Invocation { owner = this, method = methodName, at = Time.time + time }); }
		public bool IsInvoking(string methodName) { return Host.Invokes.Any(i => i.owner == this && i.method == methodName); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position; Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				// Only world position and rotation are restored after reparenting here; localScale
				// is left as it was, unlike Unity, whose parent setter also adjusts localScale to
				// keep the world scale.
				position = p; rotation = r;
			}
		}

		internal IEnumerable<Transform> Subtree()
		{
			yield return this;
			foreach (Transform c in children.ToList()) foreach (Transform t in c.Subtree()) yield return t;
		}

		Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set
			{
				if (parentTransform == null) { localPosition = value; return; }
				Vector3 s = parentTransform.lossyScale, v = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				localPosition = new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				current = current.children.FirstOrDefault(c => !c.gameObject.destroyed && c.name == part);
				if (current == null) return null;
			}
			return current;
		}

		public Transform FindChild(string path) { return Find(path); }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.World ? translation : rotation * translation; }
		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
			else rotation = Quaternion.Euler(eulers) * rotation;
		}

		/// <summary>The old form: turns about a world axis through the object's own position, by radians.</summary>
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation; }
	}

	/// <summary>Copies an object tree with its components, pointing references inside the tree at the copies.</summary>
	static class Cloning
	{
		internal static GameObject CloneTree(GameObject source, Vector3? position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, null, map);
			foreach (Object o in map.Values)
				for (Type t = o.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
					foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
						if (f.GetValue(o) is Object value && map.TryGetValue(value, out Object mapped)) f.SetValue(o, mapped);
			if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation; }
			Host.Created(copy);
			return copy;
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name, false) { tag = source.tag, activeSelfFlag = source.activeSelfFlag };
			map[source] = copy;
			Transform t = copy.transform;
			t.localPosition = source.transform.localPosition; t.localRotation = source.transform.localRotation; t.localScale = source.transform.localScale;
			if (parent != null) { t.parent = parent; t.localPosition = source.transform.localPosition; t.localRotation = source.transform.localRotation; }
			map[source.transform] = t;
			foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				Component clone = (Component)c.ShallowCopy();
				clone.gameObject = null;
				clone.awoken = clone.started = false;
				copy.Attach(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children) Copy(child.gameObject, t, map);
			return copy;
		}
	}
}
