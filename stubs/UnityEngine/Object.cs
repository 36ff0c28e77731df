// Stand-in for the Unity engine (part of stubs/UnityEngine/): objects, game objects, components and
// behaviours with the engine's lifecycle, as far as the game's scripts use them.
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

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object { return Engine.Clone(original, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Engine.Clone(original, position, rotation); }
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj != null) Engine.destroyQueue.Add((obj, Time.time + t)); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			// Only components are searched, so asking for GameObject gives an empty array here,
			// unlike Unity, which returns the active game objects themselves.
			var found = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
			Array result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, isAsset, keepOnLoad;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			isAsset = Host.BuildingAssets;
			transform = new Transform();
			Attach(transform);
			if (!isAsset) Engine.objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			if (!isAsset) Engine.live.Add(c);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is Behaviour b) Engine.Refresh(b);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return transform.Hierarchy().Where(t => includeInactive || t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		}

		// Calls the method, private ones too, on every script of the object; false when none has it.
		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			// In this stub a missing receiver is written with Debug.Log, whereas Unity's
			// SendMessage with its default RequireReceiver option reports it as an error.
			if (!Engine.Send(this, methodName, value)) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			// Only an exact match of the whole name is tried here, unlike Unity, which also
			// accepts a path of parent and child names joined by slashes.
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		internal bool awoken, started, running;
		public bool enabled
		{
			get { return isEnabled; }
			set { if (isEnabled == value) return; isEnabled = value; Engine.Refresh(this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { Engine.invokes.Add((this, methodName, Time.time + time)); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }

		// Runs the routine at once up to its first yield, as the engine does.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine, frame = Time.frameCount };
			if (Engine.Step(c)) Engine.routines.Add(c);
			return c;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null)); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double wakeAt;
		internal int frame;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		Vector3 position0;
		Quaternion rotation0 = Quaternion.identity;
		Vector3 scale0 = Vector3.one;
		Transform parent0;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return position0; } set { position0 = value; } }
		public Quaternion localRotation { get { return rotation0; } set { rotation0 = value; } }
		public Vector3 localScale { get { return scale0; } set { scale0 = value; } }
		public Transform root { get { return parent0 == null ? this : parent0.root; } }
		public Vector3 lossyScale { get { return parent0 == null ? scale0 : Vector3.Scale(parent0.lossyScale, scale0); } }

		public Vector3 position
		{
			get { return parent0 == null ? position0 : parent0.TransformPoint(position0); }
			set { position0 = parent0 == null ? value : parent0.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parent0 == null ? rotation0 : parent0.rotation * rotation0; }
			set { rotation0 = parent0 == null ? value : Quaternion.Inverse(parent0.rotation) * value; }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		// Setting the parent keeps the world pose.
		public Transform parent
		{
			get { return parent0; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				parent0?.children.Remove(this);
				parent0 = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				scale0 = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				if (!gameObject.isAsset) Engine.Refresh(gameObject);
			}
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }
		internal void SetParentLocal(Transform p) { parent0 = p; p.children.Add(this); }

		public Vector3 TransformPoint(Vector3 v) { return position + rotation * Vector3.Scale(lossyScale, v); }
		public Vector3 InverseTransformPoint(Vector3 v)
		{
			Vector3 l = Quaternion.Inverse(rotation) * (v - position), s = lossyScale;
			return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
		}

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d);
		}
		public void Rotate(Vector3 axis, float angle) { rotation0 = rotation0 * Quaternion.AngleAxis(angle, axis); }
		public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }

		internal IEnumerable<Transform> Hierarchy() { return new[] { this }.Concat(children.ToArray().SelectMany(c => c.Hierarchy())); }
	}

	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// The required type is dropped and AddComponent never reads this attribute, so adding a
	/// component here does not add the one it requires, unlike Unity.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
