// The engine stand-in's part for the hierarchy: GameObject, Transform and RectTransform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An object in the scene (or out of it, as a prefab): its components, Transform first.</summary>
	public sealed class GameObject : Object
	{
		internal List<Component> _components = new List<Component>();
		internal bool _activeSelf = true, _inScene = true, _keep;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			_components.Add(new Transform { _gameObject = this });
			Host._objects.Add(this);
		}

		public Transform transform { get { return (Transform)_components[0]; } }
		public int layer { get; set; }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy { get { return _activeSelf && (transform._parent == null ? _inScene : transform._parent._gameObject.activeInHierarchy); } }

		// Deactivation stops the coroutines of the object and its children; first activation runs Awake.
		public void SetActive(bool value)
		{
			// No OnDisable or OnEnable is sent here when the object's activity in the hierarchy
			// changes; Unity sends them to the enabled scripts of the object and its children.
			bool was = activeInHierarchy;
			_activeSelf = value;
			if (was && !value)
				foreach (Coroutine c in Host._routines)
					for (Transform t = c._owner.transform; t != null; t = t._parent)
						c._done |= t == transform;
			if (!was && activeInHierarchy)
				Host.Wake(this, true);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		// Adds the [RequireComponent] types first; a RectTransform replaces the Transform.
		public Component AddComponent(Type type)
		{
			Transform old = transform;
			if (type == typeof(RectTransform) && !(old is RectTransform))
			{
				var rect = new RectTransform { _gameObject = this, _parent = old._parent, _children = old._children };
				old.CopyLocals(rect);
				if (rect._parent != null)
					rect._parent._children[rect._parent._children.IndexOf(old)] = rect;
				rect._children.ForEach(child => child._parent = rect);
				_components[0] = rect;
				old._destroyed = true;
			}
			if (typeof(Transform).IsAssignableFrom(type))
				return transform;
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in required._types)
					if (GetComponent(t) == null)
						AddComponent(t);
			Component component = Attach(type);
			Host.Wake(this, false);
			return component;
		}

		internal Component Attach(Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			component._gameObject = this;
			_components.Add(component);
			return component;
		}

		public Component GetComponent(Type type) { return _components.Find(type.IsInstanceOfType); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return _components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray(); }

		public T GetComponentInChildren<T>() { T[] found = GetComponentsInChildren<T>(); return found.Length > 0 ? found[0] : default(T); }

		// Self first, then the children depth-first; inactive objects are left out.
		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			if (_activeSelf)
			{
				found.AddRange(GetComponents<T>());
				foreach (Transform child in transform._children)
					found.AddRange(child._gameObject.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName, object value = null)
		{
			// A message that no script answers is dropped silently here; Unity's SendMessage, with
			// its default options, logs an error when it finds no receiver.
			foreach (Component c in _components.ToArray())
				if (c is MonoBehaviour)
					Host.Call(c, methodName, value);
		}

		// A path from a root ("/Root/Child", as ReplayManager makes them) or a plain name; active objects only.
		public static GameObject Find(string name)
		{
			// A path without a leading slash is also matched from a root here; Unity matches such
			// a path under any parent and ties it to a root only when it starts with a slash.
			if (!name.Contains("/"))
				return Host._objects.Find(go => go.name == name && go.activeInHierarchy);
			Transform found = null;
			List<Transform> level = Host._objects.FindAll(go => go.transform._parent == null).ConvertAll(go => go.transform);
			foreach (string part in name.TrimStart('/').Split('/'))
				level = (found = level?.Find(t => t.name == part && t.gameObject._activeSelf))?._children;
			return found?.gameObject;
		}
	}

	public enum Space { World, Self }

	/// <summary>Place in the hierarchy: world values add up the parents' (their rotation and scale are not composed).</summary>
	public class Transform : Component
	{
		internal Transform _parent;
		internal List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition, _localEuler, _localScale = Vector3.one;

		public Transform parent { get { return _parent; } set { SetParent(value); } }
		public int childCount { get { return _children.Count; } }
		public Transform GetChild(int index) { return _children[index]; }

		// Keeps the world position and angles.
		public void SetParent(Transform parent)
		{
			Vector3 p = position, e = eulerAngles;
			if (_parent != null)
				_parent._children.Remove(this);
			_parent = parent;
			if (parent != null)
				parent._children.Add(this);
			position = p;
			eulerAngles = e;
		}

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Vector3 position { get { return _parent == null ? _localPosition : _parent.position + _localPosition; } set { _localPosition = _parent == null ? value : value - _parent.position; } }
		public Vector3 localEulerAngles { get { return Wrap(_localEuler); } set { _localEuler = value; } }
		public Vector3 eulerAngles { get { return Wrap(_parent == null ? _localEuler : _parent.eulerAngles + _localEuler); } set { _localEuler = _parent == null ? value : value - _parent.eulerAngles; } }
		public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 lossyScale { get { Vector3 p = _parent == null ? Vector3.one : _parent.lossyScale, s = _localScale; return new Vector3(p.x * s.x, p.y * s.y, p.z * s.z); } }

		// Space.Self turns the move by eulerAngles.z.
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self)
		{
			double a = relativeTo == Space.Self ? eulerAngles.z * Mathf.Deg2Rad : 0;
			position += new Vector3((float)(x * Math.Cos(a) - y * Math.Sin(a)), (float)(x * Math.Sin(a) + y * Math.Cos(a)), z);
		}

		internal void CopyLocals(Transform to)
		{
			to._localPosition = _localPosition;
			to._localEuler = _localEuler;
			to._localScale = _localScale;
			if (this is RectTransform from && to is RectTransform rect)
				rect.sizeDelta = from.sizeDelta;
		}

		private static float Wrap(float a) { return a - 360 * (float)Math.Floor(a / 360); }
		private static Vector3 Wrap(Vector3 e) { return new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z)); }
	}

	/// <summary>A UI transform with a size.</summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
		/// <summary>
		/// The rectangle is centred as if the pivot were (0.5, 0.5) and is sized by sizeDelta
		/// alone; in Unity its corner follows the pivot, and with stretched anchors its size
		/// includes the parent's.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}
}
