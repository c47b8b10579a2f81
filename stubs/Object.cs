// Stand-in of the UnityEngine API (Unity 4) that the game scripts call; not the engine, and it draws nothing.
// This file: objects, components, the scene and the frame loop that the host (example/) runs through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool gone(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return gone(a) ? gone(b) : (object)a == b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !gone(o); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>
		/// Only a GameObject can be cloned here, and a component throws InvalidCastException,
		/// whereas Unity clones a component together with its object. Script fields copied from the
		/// original keep pointing at the original's objects, whereas Unity points references inside
		/// the cloned hierarchy at the copies.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.clone((GameObject)original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Engine.clone((GameObject)original, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
		public static void Destroy(Object obj, float t = 0f) { Engine.destroys.Add(Tuple.Create(obj, Time.time + t)); }
		public static void DontDestroyOnLoad(Object obj)
		{
			Transform t = obj is GameObject ? ((GameObject)obj).transform : ((Component)obj).transform;
			while (t.parent != null) t = t.parent;
			t.gameObject.keep = true;
		}
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();
		}
		internal Object copy() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keep;
		bool active = true;
		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity throws when a tag is not defined in
		/// the project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			add(new Transform());
		}
		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only the flag changes: no OnEnable or OnDisable is sent, and a script first activated
		/// here wakes at the next frame instead of at once as in Unity.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		internal Component add(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		/// <summary>
		/// The new component wakes at the next Engine.frame, whereas Unity calls Awake and OnEnable
		/// inside AddComponent when the object is active.
		/// </summary>
		public Component AddComponent(Type type) { return add((Component)Activator.CreateInstance(type)); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
		/// <summary>
		/// A message that no script receives is dropped silently, whereas Unity's default
		/// RequireReceiver option logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				Engine.call(b, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Animation animation { get { return gameObject.animation; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			collect(transform, found);
			return found.ToArray();
		}
		static void collect<T>(Transform t, List<T> found)
		{
			if (!t.gameObject.activeInHierarchy) return;
			found.AddRange(t.gameObject.components.OfType<T>());
			foreach (Transform child in t.children) collect(child, found);
		}
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// A parent's scale is not applied to positions here, whereas in Unity a scaled parent
			// also scales its children's offsets.
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}
		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Returns nothing instead of a Coroutine. Any yielded value other than WaitForSeconds
		/// resumes the routine in the next frame, whereas Unity waits on values such as a yielded
		/// Coroutine.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Engine.step(this, routine); }
		public void StopCoroutine(IEnumerator routine) { Engine.routines.RemoveAll(r => r.Item2 == routine); }
		public void StopAllCoroutines() { Engine.routines.RemoveAll(r => r.Item1 == this); }
		public void Invoke(string methodName, float time) { Engine.invokes.Add(Tuple.Create(this, methodName, Time.time + time)); }
	}

	/// <summary>The host's part of the engine: it runs frames and sets their input.</summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Tuple<Object, float>> destroys = new List<Tuple<Object, float>>();
		internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		// A coroutine: its owner, its enumerator, the time and the frame after which it goes on.
		internal static List<Tuple<MonoBehaviour, IEnumerator, float, int>> routines = new List<Tuple<MonoBehaviour, IEnumerator, float, int>>();
		static int frameCount;

		/// <summary>Empties the scene and sets time and input back, for a new scene.</summary>
		public static void reset()
		{
			objects.Clear(); destroys.Clear(); invokes.Clear(); routines.Clear();
			Time.time = 0; Time.timeScale = 1; Application.pending = null;
			Input.touches.Clear(); Input.mouseHeld = Input.mouseDown = Input.mouseUp = false;
		}

		/// <summary>Input for the next frame; a touch lasts one frame, the mouse button is held from down to up.</summary>
		public static void touch(TouchPhase phase, int fingerId, Vector2 position)
		{
			Input.touches.Add(new Touch { phase = phase, fingerId = fingerId, position = position });
		}
		public static void mouse(bool down, bool up, Vector2 position)
		{
			Input.mousePosition = position;
			Input.mouseDown |= down;
			Input.mouseUp |= up;
			Input.mouseHeld = (Input.mouseHeld || down) && !up;
		}

		/// <summary>Runs one frame of dt seconds of game time, scaled by Time.timeScale.</summary>
		public static void frame(float dt = 1f / 60)
		{
			frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (Behaviour b in behaviours().Where(b => !b.awoken && b.gameObject.activeInHierarchy).ToList())
			{
				b.awoken = true;
				call(b, "Awake", null);
			}
			foreach (Behaviour b in behaviours())
				if (live(b) && !b.started)
				{
					b.started = true;
					call(b, "Start", null);
				}
			foreach (Behaviour b in behaviours())
				if (live(b) && b.started) call(b, "Update", null);
			foreach (var r in routines.Where(r => r.Item4 < frameCount && Time.time >= r.Item3).ToList())
				if (routines.Remove(r) && !r.Item1.destroyed) step(r.Item1, r.Item2);
			routines.RemoveAll(r => r.Item1.destroyed);
			foreach (var i in invokes.Where(i => Time.time >= i.Item3).ToList())
			{
				invokes.Remove(i);
				if (!i.Item1.destroyed) call(i.Item1, i.Item2, null);
			}
			foreach (Animation a in behaviours().OfType<Animation>().Where(live).ToList()) a.advance();
			List<Tuple<Object, float>> due;
			while ((due = destroys.Where(d => Time.time >= d.Item2).ToList()).Count > 0)
				foreach (var d in due)
				{
					destroys.Remove(d);
					destroy(d.Item1);
				}
			if (Application.pending != null)
			{
				foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) destroy(o);
				Application.loadedLevelName = Application.pending;
				Application.pending = null;
			}
			Input.touches.Clear();
			Input.mouseDown = Input.mouseUp = false;
		}

		static List<Behaviour> behaviours() { return objects.SelectMany(o => o.components).OfType<Behaviour>().ToList(); }
		static bool live(Behaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

		internal static void step(MonoBehaviour owner, IEnumerator routine)
		{
			if (!routine.MoveNext()) return;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			routines.Add(Tuple.Create(owner, routine, Time.time + (wait == null ? 0 : wait.seconds), frameCount));
		}

		/// <summary>Calls a script's method by name, whatever its visibility, with the argument where it takes one.</summary>
		internal static void call(Behaviour target, string methodName, object value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
				if (m == null) continue;
				ParameterInfo[] p = m.GetParameters();
				object[] args = p.Length == 0 ? null : new[] { value is IConvertible && !p[0].ParameterType.IsInstanceOfType(value) ? Convert.ChangeType(value, p[0].ParameterType) : value };
				try { m.Invoke(target, args); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
				return;
			}
		}

		static void destroy(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				((Component)obj).gameObject.components.Remove((Component)obj);
				ended((Component)obj);
				return;
			}
			foreach (Transform child in go.transform.children.ToList()) destroy(child.gameObject);
			go.destroyed = true;
			objects.Remove(go);
			go.transform.parent = null;
			foreach (Component c in go.components.ToList()) ended(c);
		}
		static void ended(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour) call((MonoBehaviour)c, "OnDestroy", null);
		}

		internal static GameObject clone(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name);
			copy.tag = original.tag;
			copy.SetActive(original.activeSelf);
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Skip(1))
			{
				Component k = (Component)c.copy();
				if (k is Behaviour) ((Behaviour)k).awoken = ((Behaviour)k).started = false;
				copy.add(k);
			}
			foreach (Transform child in original.transform.children) clone(child.gameObject, copy.transform);
			return copy;
		}
	}
}
