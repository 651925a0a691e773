// The engine stand-in's part for running the game: Host (not Unity API) builds scenes, runs frames and sends messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Runs the scripts as the engine would.</summary>
	public static class Host
	{
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal static List<GameObject> _objects = new List<GameObject>();
		internal static List<Coroutine> _routines = new List<Coroutine>();
		internal static Dictionary<string, Object> _assets = new Dictionary<string, Object>();
		internal static List<KeyValuePair<string, Action>> _scenes = new List<KeyValuePair<string, Action>>();
		private static Dictionary<Tuple<Type, string>, MethodInfo> _methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		internal static int _building, _frame;

		// Start, FixedUpdate, physics step, WaitForFixedUpdate coroutines, Update, null/WaitForSeconds coroutines, LateUpdate.
		public static void Frame(float deltaTime = 0.02f)
		{
			_frame++;
			Time.unscaledDeltaTime = deltaTime;
			// Each frame makes exactly one fixed step, as long as the frame's scaled time; Unity
			// keeps fixedDeltaTime as a set interval and makes as many FixedUpdate calls as the
			// elapsed time needs, sometimes none.
			Time.deltaTime = Time.fixedDeltaTime = deltaTime * Time.timeScale;
			Time._time += Time.deltaTime;
			for (bool again = true; again; )
			{
				again = false;
				foreach (MonoBehaviour m in Live())
					if (!m._started && Runs(m))
					{
						m._started = again = true;
						Call(m, "Start");
					}
			}
			Each("FixedUpdate");
			foreach (GameObject go in _objects.ToArray())
			{
				var body = go.GetComponent<Rigidbody>();
				if (body == null || body.isKinematic || !go.activeInHierarchy)
					continue;
				go.transform.position += body.velocity * Time.fixedDeltaTime;
				// Only angularVelocity.z turns the body, and the constraints are not applied here;
				// Unity's physics turns bodies about all three axes and honours the constraints.
				go.transform.eulerAngles += new Vector3(0, 0, body.angularVelocity.z * Mathf.Rad2Deg * Time.fixedDeltaTime);
			}
			Resume(true);
			Each("Update");
			Resume(false);
			Each("LateUpdate");
		}

		public static void Run(float seconds, float deltaTime = 0.02f)
		{
			for (int i = (int)Math.Ceiling(seconds / deltaTime - 1e-3); i > 0; i--)
				Frame(deltaTime);
		}

		// As a scene's Inspector does: private fields too, up the class chain; numbers are converted.
		public static void SetField(object target, string fieldName, object value)
		{
			FieldInfo field = Field(target, fieldName);
			field.SetValue(target, field.FieldType.IsPrimitive && value is IConvertible ? Convert.ChangeType(value, field.FieldType) : value);
		}

		public static T GetField<T>(object target, string fieldName) { return (T)Field(target, fieldName).GetValue(target); }

		// No Awake inside build; after it, every active object gets Awake, in creation order.
		public static void Build(Action build)
		{
			_building++;
			try { build(); }
			finally { _building--; }
			foreach (GameObject go in _objects.ToArray())
				if (go.activeInHierarchy)
					Wake(go, false);
		}

		public static void RegisterScene(string name, Action build) { _scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static void RegisterAsset(string path, Object asset) { _assets[path] = asset; }

		// Takes the object and its children out of the scene; Instantiate copies it into the scene.
		public static T Prefab<T>(T original) where T : Object
		{
			GameObject go = original as GameObject ?? ((Component)(object)original).gameObject;
			go.transform.SetParent(null);
			Leave(go);
			return original;
		}

		public static void BreakJoint(Joint joint, float breakForce)
		{
			joint.gameObject.SendMessage("OnJointBreak", breakForce);
			Destroy(joint);
		}

		public static void Reset()
		{
			_objects.FindAll(go => go.transform._parent == null).ForEach(Destroy);
			_objects.Clear();
			_routines.Clear();
			_scenes.Clear();
			_assets.Clear();
			_building = _frame = 0;
			Time._time = 0;
			Time.timeScale = 1;
			Time.deltaTime = Time.fixedDeltaTime = Time.unscaledDeltaTime = 0.02f;
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
		}

		public static string PrefsPath { get { return PlayerPrefs._path; } set { PlayerPrefs._path = value; PlayerPrefs.Load(); } }

		// A message by name, private too, up the class chain; given the value when it takes a parameter. Exceptions are logged.
		internal static void Call(Component target, string name, object value = null)
		{
			var key = Tuple.Create(target.GetType(), name);
			if (!_methods.TryGetValue(key, out MethodInfo method))
				for (Type t = key.Item1; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = Array.Find(t.GetMethods(Members), m => m.Name == name && m.GetParameters().Length <= 1);
			_methods[key] = method;
			try { method?.Invoke(target, method.GetParameters().Length == 1 ? new[] { value } : null); }
			catch (Exception e) { Debug.LogException(e is TargetInvocationException ? e.InnerException : e); }
		}

		internal static void Wake(GameObject go, bool deep)
		{
			if (_building > 0)
				return;
			foreach (Component c in go._components.ToArray())
				if (c is MonoBehaviour m && !m._awoken && !m._destroyed && go.activeInHierarchy)
				{
					m._awoken = true;
					// Unity follows Awake with OnEnable for an enabled script; no OnEnable is sent
					// here.
					Call(m, "Awake");
				}
			if (deep)
				foreach (Transform child in go.transform._children.ToArray())
					if (child._gameObject._activeSelf)
						Wake(child._gameObject, true);
		}

		internal static Coroutine Begin(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { _owner = owner };
			c._stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy)
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
			else
			{
				_routines.Add(c);
				c.Step();
			}
			return c;
		}

		// At once: OnDestroy runs and the object leaves the scene (a GameObject with its children).
		internal static void Destroy(Object obj)
		{
			// Unity's Object.Destroy is carried out after the current Update loop, not at once;
			// destroying a Transform, which Unity refuses with a logged error, is ignored silently
			// here.
			if (!obj || obj is Transform)
				return;
			var go = obj as GameObject;
			if (go != null)
			{
				go.transform.SetParent(null);
				Leave(go);
				End(go);
			}
			else if (obj is Component c)
			{
				End(c);
				c._gameObject._components.Remove(c);
			}
			obj._destroyed = true;
		}

		private static void End(GameObject go)
		{
			go._destroyed = true;
			Array.ForEach(go._components.ToArray(), End);
			go.transform._children.ForEach(child => End(child._gameObject));
		}

		private static void End(Component c)
		{
			if (c is MonoBehaviour m && m._awoken)
				Call(m, "OnDestroy");
			c._destroyed = true;
		}

		internal static void Load(int index, string name = null)
		{
			if (index < 0 || index >= _scenes.Count)
			{
				Debug.LogError("Scene '" + (name ?? index.ToString()) + "' is not registered");
				return;
			}
			_objects.FindAll(go => go.transform._parent == null && !go._keep).ForEach(Destroy);
			Application.loadedLevel = index;
			Application.loadedLevelName = _scenes[index].Key;
			Build(_scenes[index].Value);
		}


		internal static void Leave(GameObject go)
		{
			_objects.Remove(go);
			go._inScene = false;
			go.transform._children.ForEach(child => Leave(child._gameObject));
		}

		internal static Object Copy(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original)._gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyObject(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);
			if (copy.activeInHierarchy)
				Wake(copy, true);
			return map[original];
		}

		// The components of type T on the active objects in the scene.
		internal static List<T> All<T>()
		{
			var all = new List<T>();
			foreach (GameObject go in _objects)
				if (go.activeInHierarchy)
					all.AddRange(go.GetComponents<T>());
			return all;
		}

		private static List<MonoBehaviour> Live() { return All<MonoBehaviour>().FindAll(m => m._awoken); }

		private static bool Runs(MonoBehaviour m) { return !m._destroyed && m.enabled && m.gameObject.activeInHierarchy; }

		private static void Each(string message)
		{
			foreach (MonoBehaviour m in Live())
				if (m._started && Runs(m))
					Call(m, message);
		}

		private static void Resume(bool fixedStep)
		{
			foreach (Coroutine c in _routines.ToArray())
				if (c.Ready(fixedStep))
					c.Step();
			_routines.RemoveAll(c => c._done);
		}

		private static FieldInfo Field(object target, string name)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
				if (t.GetField(name, Members) != null)
					return t.GetField(name, Members);
			throw new MissingFieldException(target.GetType().Name, name);
		}

		private static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { layer = source.layer, _activeSelf = source._activeSelf };
			if (source.transform is RectTransform)
				go.AddComponent<RectTransform>();
			source.transform.CopyLocals(go.transform);
			go.transform._parent = parent;
			parent?._children.Add(go.transform);
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source._components)
				if (!(c is Transform))
					map[c] = go.Attach(c.GetType());
			source.transform._children.ForEach(child => CopyObject(child._gameObject, go.transform, map));
			return go;
		}

		// Scripts: their public and [SerializeField] fields; engine components: their whole state. Events are not shared.
		private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
		{
			if (source is Behaviour b)
				((Behaviour)copy).enabled = b.enabled;
			for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Members))
					if (!f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !typeof(Events.UnityEvent).IsAssignableFrom(f.FieldType) &&
						(t.Assembly == typeof(Host).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						f.SetValue(copy, Remap(f.GetValue(source), map));
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object copy) ? copy : o;
			if (!(value is IList list) || !(value is Array) && !value.GetType().IsGenericType)
				return value;
			var copied = value is Array array ? (IList)array.Clone() : (IList)Activator.CreateInstance(value.GetType(), list);
			for (int i = 0; i < copied.Count; i++)
				copied[i] = Remap(copied[i], map);
			return copied;
		}
	}
}
