// Stand-in for the Unity engine (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): the object hierarchy and the script lifecycle the game's code relies on, with Unity's rules
// (Awake/OnEnable on add, Start before the first Update, messages by method name, "fake null" once destroyed).
// Not the engine: nothing is rendered; the host or the tests drive the frames through Engine.Tick.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		internal bool destroyed;
		internal bool dontDestroyOnLoad;

		public virtual string name { get => objectName; set => objectName = value; }

		/// <summary>
		/// Destruction happens at once here: the object, its children and their OnDestroy calls are
		/// done when this returns. Unity waits until the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is null || obj.destroyed) {
				return;
			}
			obj.OnDestroyed();
		}

		internal virtual void OnDestroyed() => destroyed = true;

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component component ? component.gameObject : target as GameObject;
			if (go != null) {
				// An object under a parent marks its whole root here. Unity only logs a warning
				// for a non-root object and leaves it in the scene.
				go.transform.root.gameObject.dontDestroyOnLoad = true;
			}
		}

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

		/// <summary>
		/// Only components are searched, so asking for GameObject finds nothing here, unlike Unity.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return GameObject.All.Where(go => go.activeInHierarchy)
				.SelectMany(go => go.Components).OfType<T>().ToArray();
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = x is null || x.destroyed;
			bool yNull = y is null || y.destroyed;
			if (xNull || yNull) {
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) => !(x == y);

		public static implicit operator bool(Object exists) => !(exists is null) && !exists.destroyed;

		public override bool Equals(object other) => other is Object obj ? this == obj : other == null && destroyed;

		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Unity writes the full type name with its namespace, as in UnityEngine.GameObject; this
		/// writes only the short name.
		/// </summary>
		public override string ToString() => name + " (" + GetType().Name + ")";
	}

	public enum SendMessageOptions
	{
		RequireReceiver, DontRequireReceiver
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> All = new List<GameObject>();

		internal readonly List<Component> Components = new List<Component>();
		private bool active = true;

		public string tag { get; set; } = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			// Every object gets a RectTransform here. Unity gives a new GameObject a plain
			// Transform.
			transform = new RectTransform();
			transform.Attach(this);
			Components.Add(transform);
			All.Add(this);
			foreach (Type type in components) {
				AddComponent(type);
			}
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			// Only the first type of each RequireComponent is added. Unity also adds the second
			// and third.
			foreach (RequireComponent required in componentType.GetCustomAttributes<RequireComponent>(true)) {
				if (GetComponent(required.m_Type0) == null) {
					AddComponent(required.m_Type0);
				}
			}
			var component = (Component)Activator.CreateInstance(componentType, true);
			component.Attach(this);
			Components.Add(component);
			if (component is MonoBehaviour behaviour && activeInHierarchy) {
				behaviour.Awaken();
				if (behaviour.enabled) {
					behaviour.Enable();
				}
			}
			return component;
		}

		public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => Components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Descendants(includeInactive).SelectMany(go => go.Components.OfType<T>()).ToArray();
		}

		internal IEnumerable<GameObject> Descendants(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) {
				yield break;
			}
			yield return this;
			foreach (Transform child in transform.Children.ToList()) {
				foreach (GameObject go in child.gameObject.Descendants(includeInactive)) {
					yield return go;
				}
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) {
				return;
			}
			bool wasActive = activeInHierarchy;
			if (!value) {
				ForEachBehaviour(b => b.Disable(), wasActive);
			}
			active = value;
			if (value && activeInHierarchy) {
				ForEachBehaviour(b => { b.Awaken(); if (b.enabled) { b.Enable(); } }, true);
			}
		}

		private void ForEachBehaviour(Action<MonoBehaviour> action, bool when)
		{
			if (!when) {
				return;
			}
			foreach (GameObject go in Descendants(true).Where(go => go.activeSelf || go == this).ToList()) {
				foreach (MonoBehaviour behaviour in go.Components.OfType<MonoBehaviour>().ToList()) {
					action(behaviour);
				}
			}
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => All.Where(go => go.activeInHierarchy && go.tag == tag).ToArray();

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			for (Transform t = transform; t != null; t = t.parent) {
				received |= t.gameObject.Deliver(methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (GameObject go in Descendants(false).ToList()) {
				received |= go.Deliver(methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		internal bool Deliver(string methodName, object value)
		{
			if (!activeInHierarchy) {
				return false;
			}
			bool received = false;
			foreach (MonoBehaviour behaviour in Components.OfType<MonoBehaviour>().ToList()) {
				received |= behaviour.Call(methodName, value);
			}
			return received;
		}

		internal override void OnDestroyed()
		{
			foreach (Transform child in transform.Children.ToList()) {
				child.gameObject.OnDestroyed();
			}
			if (activeInHierarchy) {
				ForEachBehaviour(b => b.Disable(), true);
			}
			// OnDestroy is called even on scripts that never got Awake. Unity calls it only on
			// objects that were once active.
			foreach (MonoBehaviour behaviour in Components.OfType<MonoBehaviour>().ToList()) {
				behaviour.Call("OnDestroy", null);
				behaviour.destroyed = true;
			}
			transform.SetParent(null);
			All.Remove(this);
			base.OnDestroyed();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; private set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		internal void Attach(GameObject owner) => gameObject = owner;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T>();
				if (found != null) {
					return found;
				}
			}
			return default;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessageUpwards(methodName, value, options);
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.BroadcastMessage(methodName, value, options);

		internal override void OnDestroyed()
		{
			gameObject.Components.Remove(this);
			base.OnDestroyed();
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set {
				if (isEnabled == value) {
					return;
				}
				isEnabled = value;
				if (this is MonoBehaviour behaviour && gameObject.activeInHierarchy) {
					if (value) {
						behaviour.Awaken();
						behaviour.Enable();
					}
					else {
						behaviour.Disable();
					}
				}
			}
		}

		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		private bool awoken;
		private bool onEnableCalled;
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		internal static MethodInfo FindMethod(Type type, string methodName)
		{
			if (!methods.TryGetValue((type, methodName), out MethodInfo method)) {
				for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == methodName && m.GetParameters().Length <= 1)
						.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
				}
				methods[(type, methodName)] = method;
			}
			return method;
		}

		internal bool Call(string methodName, object value)
		{
			MethodInfo method = FindMethod(GetType(), methodName);
			if (method == null || destroyed) {
				return false;
			}
			try {
				object result = method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
				if (result is IEnumerator routine) {
					StartCoroutine(routine);
				}
			}
			catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal void Awaken()
		{
			if (!awoken) {
				awoken = true;
				Call("Awake", null);
			}
		}

		internal void Enable()
		{
			if (!onEnableCalled && !destroyed) {
				onEnableCalled = true;
				Call("OnEnable", null);
			}
		}

		internal void Disable()
		{
			// Coroutines stop here when a script is only disabled through enabled = false. Unity
			// keeps them running until the object is deactivated or destroyed.
			coroutines.Clear();
			if (onEnableCalled) {
				onEnableCalled = false;
				Call("OnDisable", null);
			}
		}

		internal bool Running => !destroyed && enabled && onEnableCalled && gameObject.activeInHierarchy;

		/// <summary>
		/// Unity logs an error and does not start a coroutine on an inactive object; this starts it
		/// anyway.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine(this, routine);
			coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopCoroutine(IEnumerator routine) => coroutines.RemoveAll(c => c.Routine == routine);

		public void StopCoroutine(Coroutine routine) => coroutines.Remove(routine);

		internal override void OnDestroyed()
		{
			if (gameObject.activeInHierarchy) {
				Disable();
			}
			Call("OnDestroy", null);
			base.OnDestroyed();
		}
	}

	public class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		internal readonly List<Transform> Children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 position
		{
			// Parent rotation and scale are ignored: the world position is just the sum of the
			// local positions up the chain.
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public Transform parent { get => parentTransform; set => SetParent(value); }
		public Transform root => parentTransform == null ? this : parentTransform.root;
		public int childCount => Children.Count;

		public void Translate(Vector3 translation) => localPosition += translation;

		/// <summary>
		/// worldPositionStays is ignored. localPosition is kept, so the world position moves with
		/// the new parent, as Unity does only when false is passed.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			parentTransform?.Children.Remove(this);
			parentTransform = newParent;
			newParent?.Children.Add(this);
		}

		public Transform GetChild(int index) => Children[index];

		public Transform Find(string childName) => Children.FirstOrDefault(c => c.name == childName);

		public IEnumerator GetEnumerator() => Children.ToList().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		/// <summary>
		/// Unity offsets the rect by the pivot, giving x = -50 for a width of 100 at the default
		/// centre pivot; here it always starts at 0,0.
		/// </summary>
		public Rect rect => new Rect(0, 0, sizeDelta.x, sizeDelta.y);
	}
}
