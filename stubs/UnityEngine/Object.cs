// Plain stand-in for the Unity engine, written for this project: objects, game objects, components, behaviours and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool Dead => destroyed;

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.Dead;

		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static Object Instantiate(Object original) => Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

		// Deep copy of the tree; fields that point inside the original tree are pointed at the copies.
		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = rotation ?? source.transform.rotation;
			foreach (Object o in map.Values)
				if (o is Component c && !(c is Transform)) Remap(c, map);
			if (copy.activeSelf) GameObject.Propagate(copy, true);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag };
			go.activeFlag = source.activeFlag;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.comps)
			{
				if (c is Transform) continue;
				Component k = c.CopyTo(go);
				go.comps.Add(k);
				map[c] = k;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject k = CopyTree(child.gameObject, map);
				k.transform.parentT = go.transform;
				go.transform.children.Add(k.transform);
			}
			return go;
		}

		static Object Mapped(object v, Dictionary<Object, Object> map) => v is Object o && map.TryGetValue(o, out Object n) ? n : null;

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v == null) continue;
					if (v is Delegate) f.SetValue(c, null);
					else if (v is Object) { Object n = Mapped(v, map); if (n is not null) f.SetValue(c, n); }
					else if (v is Array a)
					{
						var b = (Array)a.Clone();
						for (int i = 0; i < b.Length; i++) { Object n = Mapped(b.GetValue(i), map); if (n is not null) b.SetValue(n, i); }
						f.SetValue(c, b);
					}
					else if (v is IList l && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
					{
						var b = (IList)Activator.CreateInstance(f.FieldType);
						foreach (object e in l) b.Add(Mapped(e, map) ?? e);
						f.SetValue(c, b);
					}
				}
		}

		// Components of the type on active objects.
		public static T[] FindObjectsOfType<T>() where T : Object =>
			Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();

		/// <summary>
		/// The object is torn down at once, and no OnDestroy message is sent to its behaviours.
		/// Unity instead delays the destruction until after the current Update loop and calls
		/// OnDestroy.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go) go.DestroyTree();
			else if (obj is Component c)
			{
				// A Transform is silently left in place here, while Unity logs an error when asked
				// to destroy one.
				if (c is Transform || c.Dead) return;
				(c as MonoBehaviour)?.Deactivate();
				c.destroyed = true;
				c.gameObject.comps.Remove(c);
				Host.invokes.RemoveAll(p => ReferenceEquals(p.owner, c));
			}
			else if (obj is not null) obj.destroyed = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool activeFlag = true;

		public string tag { get; set; } = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			comps.Add(transform);
			Host.objects.Add(this);
		}

		public bool activeSelf => activeFlag;
		public bool activeInHierarchy => activeFlag && !destroyed && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (value == activeFlag || destroyed) return;
			bool was = activeInHierarchy;
			activeFlag = value;
			if (activeInHierarchy != was) Propagate(this, !was);
		}

		// The object's activeInHierarchy has just become `on`: Awake/OnEnable or OnDisable down the tree.
		internal static void Propagate(GameObject go, bool on)
		{
			foreach (MonoBehaviour b in go.comps.OfType<MonoBehaviour>().ToArray())
			{
				if (go.activeInHierarchy != on) return;
				if (b.Dead) continue;
				if (on) b.Activate(); else b.Deactivate();
			}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeFlag && t.gameObject.activeInHierarchy == on) Propagate(t.gameObject, on);
		}

		internal void DestroyTree()
		{
			if (destroyed) return;
			var tree = new List<GameObject>();
			Collect(this, tree);
			List<GameObject> active = tree.Where(g => g.activeInHierarchy).ToList();
			foreach (GameObject g in tree) g.destroyed = true;
			foreach (GameObject g in active)
				foreach (MonoBehaviour b in g.comps.OfType<MonoBehaviour>().ToArray()) b.Deactivate();
			transform.parentT?.children.Remove(transform);
			transform.parentT = null;
			foreach (GameObject g in tree)
			{
				Host.objects.Remove(g);
				Host.invokes.RemoveAll(p => ReferenceEquals(p.owner.gameObject, g));
				foreach (Coroutine c in Host.coroutines) if (ReferenceEquals(c.owner.gameObject, g)) c.End();
			}
		}

		static void Collect(GameObject g, List<GameObject> into)
		{
			into.Add(g);
			foreach (Transform t in g.transform.children) Collect(t.gameObject, into);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in comps) if (c is T t) return t;
			return default(T);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			var c = (Component)Activator.CreateInstance(componentType);
			c.gameObject = this;
			comps.Add(c);
			if (c is MonoBehaviour b && activeInHierarchy) b.Activate();
			return c;
		}

		public Collider collider => GetComponent<Collider>();
		public Camera camera => GetComponent<Camera>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		// Calls the method on every MonoBehaviour of an active object.
		public void SendMessage(string methodName)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (MonoBehaviour b in comps.OfType<MonoBehaviour>().ToArray()) received |= b.Send(methodName);
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		static IEnumerable<GameObject> Active => Host.objects.Where(g => g.activeInHierarchy);

		public static GameObject Find(string name) => Active.FirstOrDefault(g => g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Active.FirstOrDefault(g => g.tag == tag);
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Active.Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		/// <summary>
		/// Only the getter is overridden. Setting a component's name writes the inherited field
		/// that this getter never reads, so it has no visible effect, whereas in Unity it renames
		/// the game object.
		/// </summary>
		public override string name { get { return gameObject.name; } }
		public string tag { get { return gameObject.tag; } }

		internal override bool Dead => destroyed || (gameObject is not null && gameObject.destroyed);

		internal Component CopyTo(GameObject go)
		{
			var c = (Component)MemberwiseClone();
			c.gameObject = go;
			c.destroyed = false;
			c.Cloned();
			return c;
		}

		internal virtual void Cloned() { }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
		public Camera camera => gameObject.camera;
		public Rigidbody rigidbody => gameObject.rigidbody;
	}

	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				(this as MonoBehaviour)?.EnabledChanged();
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabledSent;

		internal override void Cloned() { awoken = started = enabledSent = false; }

		internal bool Running => !Dead && enabled && gameObject.activeInHierarchy;

		internal void Activate()
		{
			if (!awoken) { awoken = true; Send("Awake"); }
			if (enabled && !enabledSent && !Dead && gameObject.activeInHierarchy) { enabledSent = true; Send("OnEnable"); }
		}

		internal void Deactivate()
		{
			if (enabledSent) { enabledSent = false; Send("OnDisable"); }
			foreach (Coroutine c in Host.coroutines) if (ReferenceEquals(c.owner, this)) c.End();
		}

		internal void EnabledChanged()
		{
			if (!awoken || !gameObject.activeInHierarchy) return;
			if (enabled && !enabledSent) { enabledSent = true; Send("OnEnable"); }
			else if (!enabled && enabledSent) { enabledSent = false; Send("OnDisable"); }
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// The most-derived declaration of a message, private or public, walking the base types.
		static MethodInfo Lookup(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}

		internal bool Send(string message, object arg = null)
		{
			MethodInfo m = Lookup(GetType(), message);
			if (m == null) return false;
			Host.Guard(this, message, () =>
			{
				object r = m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { arg } : null, null);
				if (r is IEnumerator e) StartCoroutine(e);
			});
			return true;
		}

		public Coroutine StartCoroutine(IEnumerator routine) => Run(routine, null);

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Lookup(GetType(), methodName);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Run((IEnumerator)m.Invoke(this, new object[m.GetParameters().Length]), methodName);
		}

		Coroutine Run(IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { routine = routine, owner = this, name = methodName };
			Host.coroutines.Add(c);
			c.Advance();
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Host.coroutines) if (ReferenceEquals(c.owner, this) && c.name == methodName) c.End();
		}

		public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Host.now + time));

	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// Coroutine.Advance gives every yielded value a due frame one past the current frame, so this
	/// resumes on the next frame like yield null. Unity resumes it at the end of the same frame.
	/// </summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string name;
		internal bool done;
		internal int endFrame, dueFrame;
		internal double dueTime;
		internal Coroutine inner;

		internal Coroutine() { }

		// Runs to the next yield and records what it waits for.
		internal void Advance()
		{
			bool more = false;
			Host.Guard(owner, name ?? routine.GetType().Name, () => more = routine.MoveNext());
			if (done) return;
			if (!more) { End(); return; }
			object y = routine.Current;
			inner = y as Coroutine;
			dueFrame = Host.frame + 1;
			dueTime = y is WaitForSeconds w ? Host.now + w.seconds : 0;
		}

		internal bool Due => inner != null ? inner.done && inner.endFrame < Host.frame : Host.frame >= dueFrame && Host.now >= dueTime - 1e-6;

		internal void End()
		{
			if (done) return;
			done = true;
			endFrame = Host.frame;
		}
	}
}
