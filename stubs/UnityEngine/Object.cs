// Part of the stand-in for the Unity engine: objects, game objects, components and behaviours.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => o != null;

		public override bool Equals(object other) => ReferenceEquals(this, other);

		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Only a GameObject reaches Engine.Destroy. A component passed here becomes null through
		/// the cast, whereas Unity would remove just that component from its object.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj as GameObject, t);

		public static void DontDestroyOnLoad(Object obj) => ((obj as GameObject) ?? ((Component)obj).gameObject).keep = true;

		public static Object Instantiate(Object original) => Engine.Clone(original, null, Quaternion.identity);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

		/// <summary>
		/// Only components of active objects are searched, so asking for typeof(GameObject) finds
		/// nothing here. Unity's FindObjectsOfType returns the game objects themselves for that
		/// type.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type) =>
			Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool keep;

		public string tag = "Untagged";
		public int layer;

		public Transform transform { get; internal set; }

		public GameObject gameObject => this;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf => active;

		public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				Engine.ActivationChanged(this);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.gameObject = this;
			if (c is RectTransform rect) {
				rect.Adopt(transform);
				components[0] = rect;
				transform = rect;
				return c;
			}
			components.Add(c);
			if (activeInHierarchy)
				Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

		public T[] GetComponentsInChildren<T>() => Subtree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

		internal IEnumerable<GameObject> Subtree() => new[] { this }.Concat(transform.children.ToList().SelectMany(t => t.gameObject.Subtree()));

		/// <summary>
		/// Matches the whole name only. Unity also reads a name containing slashes as a path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

		/// <summary>
		/// A tag that is not defined gives an empty array here, whereas Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				Engine.Send(b, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public Component GetComponent(string type) => gameObject.GetComponent(type);

		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

		internal Component CloneInto(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			if (copy is Behaviour b)
				b.awoken = b.live = b.started = false;
			copy.OnClone();
			return copy;
		}

		internal virtual void OnClone()
		{
		}
	}

	public class Behaviour : Component
	{
		bool on = true;
		internal bool awoken, live, started;

		public bool enabled
		{
			get => on;
			set
			{
				if (on == value)
					return;
				on = value;
				Engine.Refresh(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Pending(this, methodName, Time.now + time));

		public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.target == this);

		public static void print(object message) => Engine.Log(message == null ? "Null" : message.ToString());
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}
}
