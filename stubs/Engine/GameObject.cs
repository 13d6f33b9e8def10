// Stand-in for Unity's GameObject: a named, tagged, activatable holder of components, with a Transform always first.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;	// DontDestroyOnLoad was called on this root
		internal bool active = true;

		/// <summary>
		/// Any string is accepted here, unlike Unity, where assigning a tag that is not defined in
		/// the tag manager throws.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// A plain field with no range check, unlike Unity, which refuses a layer outside 0 to 31
		/// and logs an error.
		/// </summary>
		public int layer;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Engine.Register(this);
			Transform t = new Transform();
			t.Attach(this);
			foreach (Type type in components)
				AddComponent(type);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;

		public bool activeSelf => active;

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (!t.gameObject.active)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value || destroyed)
				return;
			active = value;
			Engine.Refresh(this);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type.IsInstanceOfType(transform))
					return transform;
				Transform replacement = (Transform)Activator.CreateInstance(type, true);
				replacement.ReplaceTransform(transform);
				return replacement;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Cloner.InitSerialized(c);
			c.Attach(this);
			Engine.Refresh(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed)
					return t;
			return default;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T t && !c.destroyed)
					list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (go.destroyed || (!includeInactive && !go.activeInHierarchy))
				return;
			foreach (Component c in go.components)
				if (c is T t && !c.destroyed)
					list.Add(t);
			foreach (Transform child in go.transform.children)
				Collect(child.gameObject, includeInactive, list);
		}
	}
}
