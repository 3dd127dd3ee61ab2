// Stand-in for the Unity engine's object model (a host program that is not rebuilt here): objects,
// components, transforms and behaviours, with the life cycle that Host.Engine drives.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Host;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Unlike Unity's Instantiate, this one only copies prefabs made by Engine.Prefab; anything
		/// else throws.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }

		/// <summary>
		/// Destruction happens at once and only for GameObjects: a component passed here is left in
		/// place. Unity removes components too and waits until the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		public static void DontDestroyOnLoad(Object target) { Engine.Keep(target); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal System.Func<GameObject> prefab;
		internal bool kept;
		bool _activeSelf = true;

		public Transform transform { get; }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			// Every object gets a RectTransform, unlike Unity, where only UI objects have one.
			transform = new RectTransform { gameObject = this };
			components.Add(transform);
			if (inScene) Engine.Track(this);
		}

		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get { return _activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			_activeSelf = value;
			if (was != activeInHierarchy) Engine.Activate(this, value);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			Engine.Added(component);
			return component;
		}

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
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
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Transform parent { get; private set; }

		/// <summary>
		/// worldPositionStays is ignored: the local position is always kept, unlike Unity when it
		/// is true.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			bool was = gameObject.activeInHierarchy;
			if (parent != null) parent.children.Remove(this);
			parent = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (was != gameObject.activeInHierarchy) Engine.Activate(gameObject, !was);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta;
	}

	public class Behaviour : Component { }

	public class Coroutine { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
	}
}
