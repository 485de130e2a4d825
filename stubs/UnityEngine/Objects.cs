// Stand-in for UnityEngine's object model: Object (destroyed == null), GameObject with components,
// Component/Behaviour/MonoBehaviour, script attributes and Debug. Lifecycle and loop live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		[NonSerialized] internal int id = ++nextId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName = "";

		internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.id = ++nextId; return o; }
		public virtual string name { get { return objectName; } set { objectName = value; } }
		public int GetInstanceID() { return id; }
		public override int GetHashCode() { return id; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		internal static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj) { Engine.DontDestroyOnLoad(obj); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, false, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent, false, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Engine.Clone(original, parent, worldPositionStays, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, null, false, (position, rotation)); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Engine.Clone(original, parent, false, (position, rotation)); }
		public static Object Instantiate(Object original) { return Engine.Clone(original, null, false, null); }

	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> comps = new List<Component>();
		[NonSerialized] internal SceneData sd;
		internal bool activeSelfFlag = true;
		/// <summary>
		/// Any string is accepted as a tag in this stub, while Unity refuses a tag that is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			Engine.AddRoot(this, null);
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			if (withTransform) Attach(new Transform());
		}

		public Transform transform { get { return (Transform)comps[0]; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy { get { return !destroyed && activeSelfFlag && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); } }
		public SceneManagement.Scene scene { get { return new SceneManagement.Scene(sd); } }
		public bool CompareTag(string t) { return tag == t; }

		internal bool IsLive { get { return activeInHierarchy && sd != null && sd.live; } }

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			activeSelfFlag = value;
			Engine.Refresh(this);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			if (type == typeof(RectTransform) || type == typeof(Transform))
			{
				if (type == typeof(RectTransform) && !(transform is RectTransform)) transform.BecomeRect();
				return transform;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is Behaviour b) b.Sync();
			return c;
		}

		public T GetComponent<T>() { return comps.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type t) { return comps.FirstOrDefault(t.IsInstanceOfType); }
		public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Engine.Subtree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();
		}
		/// <summary>
		/// This stub also searches inactive objects up the chain, while Unity's overload without
		/// includeInactive skips components on inactive GameObjects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parentT)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage(string method, object arg = null) { Engine.SendMessage(this, method, arg); }

	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public bool CompareTag(string t) { return go.tag == t; }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public void SendMessage(string method, object arg = null) { go.SendMessage(method, arg); }
	}

	/// <summary>A component that can be enabled; holds the lifecycle state (Awake/OnEnable/OnDisable) the engine drives.</summary>
	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		[NonSerialized] internal bool awoken, enabledState, started;

		public bool enabled
		{
			get { return enabledFlag; }
			set { if (enabledFlag == value) return; enabledFlag = value; Sync(); }
		}
		public bool isActiveAndEnabled { get { return enabledState; } }

		/// <summary>Brings Awake/OnEnable/OnDisable in line with the object's state.</summary>
		internal void Sync()
		{
			if (destroyed || go == null) return;
			bool live = go.IsLive;
			if (live && !awoken)
			{
				awoken = true;
				Engine.Register(this);
				EngineAwake();
				if (destroyed || !go.IsLive) return;
			}
			bool on = live && enabledFlag && awoken;
			if (on && !enabledState) { enabledState = true; EngineEnable(); }
			else if (!on && enabledState) { enabledState = false; EngineDisable(); }
			if (!live && this is MonoBehaviour mb) mb.StopAllCoroutines();
		}
		internal virtual void EngineAwake() { }
		internal virtual void EngineEnable() { }
		internal virtual void EngineDisable() { }
		internal virtual void EngineDestroy() { }
		internal virtual void Tick(float dt) { }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal Engine.Messages msgs;
		internal Engine.Messages Messages { get { return msgs ?? (msgs = Engine.MessagesOf(this)); } }

		internal override void EngineAwake() { Engine.Call(this, Messages.awake); }
		internal override void EngineEnable() { Engine.Call(this, Messages.onEnable); }
		internal override void EngineDisable() { Engine.Call(this, Messages.onDisable); }
		internal override void EngineDestroy() { Engine.Call(this, Messages.onDestroy); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var m = Engine.FindMethod(GetType(), methodName, true);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name); return null; }
			object r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return Engine.StartCoroutine(this, r as IEnumerator, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.root == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.method == methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
	/// <summary>
	/// This stub throws away the header text, space height and range bounds, while Unity's
	/// attributes keep them in the public fields header, height, min and max.
	/// </summary>
	public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}

	/// <summary>Console log: written to <see cref="Output"/> (stderr by default, null = silent); errors also go to Engine.Errors.</summary>
	public static class Debug
	{
		public static TextWriter Output = Console.Error;
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Engine.Errors.Add(message + ""); Write("Error: ", message); }
		public static void LogException(Exception e) { Engine.Errors.Add(e.ToString()); Write("Exception: ", e); }
		static void Write(string kind, object message) { Output?.WriteLine(kind + message); }
	}
}
