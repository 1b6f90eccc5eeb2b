// Stand-in for the Unity engine's Object, GameObject, Component, Transform, Behaviour and MonoBehaviour:
// only what the game calls, behaving as Unity does for that call. The frame loop lives in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool mDestroyed;
		private string mName;

		public virtual string name { get { return mName; } set { mName = value; } }

		public static void Destroy(Object obj) { Host.Destroy(obj); }

		// copies the object with what lies below it; references inside the copy point at the copied parts
		public static T Instantiate<T>(T original, Transform parent = null) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			var copies = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, parent, copies);
			foreach (Object c in copies.Values)
			{
				if (!(c is Component) || c is Transform) { continue; }
				foreach (FieldInfo f in PublicFields(c))
				{
					if (f.GetValue(c) is Object value && copies.TryGetValue(value, out Object mapped)) { f.SetValue(c, mapped); }
				}
			}
			copy.name = source.name + "(Clone)";
			// The copy is always activated, where Unity keeps the original's active state.
			copy.SetActive(true);
			return (T)copies[original];
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> copies)
		{
			var copy = new GameObject(source.name);
			copy.mActiveSelf = false;
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			foreach (Component c in source.mComponents.ToArray())
			{
				if (c is Transform) { continue; }
				Component cc = copy.AddComponent(c.GetType(), false);
				// Copies public fields only, where Unity copies every serialized field, including
				// private ones marked SerializeField.
				foreach (FieldInfo f in PublicFields(c)) { f.SetValue(cc, f.GetValue(c)); }
				if (c is Behaviour b) { ((Behaviour)cc).mEnabled = b.mEnabled; }
				copies[c] = cc;
			}
			foreach (Transform child in source.transform.mChildren.ToArray())
			{
				CloneTree(child.gameObject, copy.transform, copies).mActiveSelf = child.gameObject.mActiveSelf;
			}
			return copy;
		}

		internal static IEnumerable<FieldInfo> PublicFields(object o)
		{
			return o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component).gameObject;
			// Marks any object, where Unity keeps only root objects and warns for the others.
			go.mKept = true;
		}

		private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }

		// a destroyed object compares equal to null, as in Unity
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && mDestroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mKept;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			mComponents.Add(transform);
			Host.mObjects.Add(this);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy { get { return !mDestroyed && mActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		// the first activation runs Awake; then OnEnable / OnDisable
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			mActiveSelf = value;
			if (was != activeInHierarchy) { Propagate(!was); }
		}

		// children made by these messages were activated on their own, so only the earlier ones are passed on
		internal void Propagate(bool active)
		{
			Transform[] children = transform.mChildren.ToArray();
			foreach (Component c in mComponents.ToArray())
			{
				if (c is Behaviour b && !b.mDestroyed) { b.Activate(active); }
			}
			foreach (Transform child in children)
			{
				if (child.gameObject.mActiveSelf) { child.gameObject.Propagate(active); }
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T), true); }

		internal Component AddComponent(Type type, bool fillPlaceholders)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			mComponents.Add(c);
			if (c is Behaviour b) { Host.mBehaviours.Add(b); }
			if (fillPlaceholders) { FillPlaceholders(c); }
			if (activeInHierarchy && c is Behaviour behaviour) { behaviour.Activate(true); }
			return c;
		}

		// stands in for the scene and prefab files: every public GameObject or component field left null gets a
		// blank object named after the field, placed below this one
		private static void FillPlaceholders(Component c)
		{
			foreach (FieldInfo f in PublicFields(c))
			{
				Type t = f.FieldType;
				if (f.GetValue(c) != null || t.IsAbstract || (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))) { continue; }
				var go = new GameObject(f.Name);
				go.transform.SetParent(c.transform, false);
				f.SetValue(c, t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : (object)go.AddComponent(t, true));
			}
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in mComponents)
			{
				if (c is T found && !c.mDestroyed) { return found; }
			}
			return null;
		}

		// an active object, the newest of that name
		public static GameObject Find(string name)
		{
			for (int i = Host.mObjects.Count - 1; i >= 0; i--)
			{
				if (Host.mObjects[i].name == name && Host.mObjects[i].activeInHierarchy) { return Host.mObjects[i]; }
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();

		public Vector3 localPosition;

		public Vector3 position
		{
			// Adds local positions up the chain and ignores rotation and scale, which Unity
			// applies.
			get { return mParent == null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent == null ? value : value - mParent.position; }
		}

		public Transform parent { get { return mParent; } set { SetParent(value); } }

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 world = position;
			bool was = gameObject.activeInHierarchy;
			if (mParent != null) { mParent.mChildren.Remove(this); }
			mParent = newParent;
			if (newParent != null) { newParent.mChildren.Add(this); }
			if (worldPositionStays) { position = world; }
			if (was != gameObject.activeInHierarchy) { gameObject.Propagate(!was); }
		}
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;
		internal bool mAwoken;
		internal bool mStarted;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) { return; }
				mEnabled = value;
				if (mAwoken && gameObject.activeInHierarchy) { Host.Send(this, value ? "OnEnable" : "OnDisable"); }
			}
		}

		internal void Activate(bool active)
		{
			if (active && !mAwoken)
			{
				mAwoken = true;
				Host.Send(this, "Awake");
			}
			if (mEnabled && !mDestroyed) { Host.Send(this, active ? "OnEnable" : "OnDisable"); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// runs the routine at once up to its first yield; `yield return null` waits a frame, WaitForSeconds its time
		public void StartCoroutine(IEnumerator routine) { Host.Step(new Host.Routine { owner = this, routine = routine }); }
	}

	public sealed class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class ExecuteInEditMode : Attribute { }
}
