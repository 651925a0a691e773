// The engine stand-in's part for objects: Object, Component, Behaviour, MonoBehaviour, coroutines, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Anything the engine keeps: a name, an id, and false (== null) once destroyed.</summary>
	public class Object
	{
		private static int _lastId;
		private int _id = ++_lastId;
		private string _name;
		internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }
		public int GetInstanceID() { return _id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		/// <summary>
		/// Equals compares references only, so a destroyed object does not Equal null here, unlike
		/// Unity, where Equals follows the same null rule as ==.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return _id; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o._destroyed; }
		public static bool operator ==(Object a, Object b) { return a || b ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original) { return Host.Copy(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Host.Copy(original); }
		public static void Destroy(Object obj) { Host.Destroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			Transform root = (target as GameObject ?? ((Component)target).gameObject).transform;
			while (root._parent != null)
				root = root._parent;
			root.gameObject._keep = true;
		}

		public static Object FindObjectOfType(Type type) { return Host.All<Component>().Find(type.IsInstanceOfType); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Host.All<T>().ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain property in this stub: setting it calls no OnEnable or OnDisable, as Unity does
		/// for a MonoBehaviour.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	/// <summary>A script: the engine sends it messages by name (Awake, Start, Update...) and runs its coroutines.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.Begin(this, routine); }
	}

	public class ScriptableObject : Object { }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float _seconds;

		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	/// <summary>Steps its enumerators (nested ones too) when what it waits for has come.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal object _wait;
		internal double _until;
		internal int _frame;
		internal bool _done;

		internal void Step()
		{
			while (!_done)
			{
				IEnumerator e = _stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x) { Debug.LogException(x); _done = true; return; }
				if (!more)
					_done = _stack.Pop() != null && _stack.Count == 0;
				else if (e.Current is IEnumerator nested)
					_stack.Push(nested);
				else
				{
					_wait = e.Current;
					_frame = Host._frame;
					_until = _wait is WaitForSeconds w ? Time._time + w._seconds : 0;
					return;
				}
			}
		}

		// Null and WaitForSeconds resume in a later frame than the yield; WaitForFixedUpdate after the next physics step.
		internal bool Ready(bool fixedStep)
		{
			if (!_owner || !_owner.gameObject.activeInHierarchy)
				_done = true;
			if (_done || fixedStep != _wait is WaitForFixedUpdate)
				return false;
			var other = _wait as Coroutine;
			return fixedStep || _frame != Host._frame && (other == null ? Time._time >= _until - 1e-6 : other._done);
		}
	}
}
