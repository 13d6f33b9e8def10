// Stand-in for Unity's Component, Behaviour and MonoBehaviour: parts of a GameObject; messages are sent to them by Engine.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		[NonSerialized] internal bool awoken;		// Awake sent
		[NonSerialized] internal bool live;		// OnEnable sent, OnDisable not yet
		[NonSerialized] internal bool started;		// Start sent

		public GameObject gameObject => owner;
		public Transform transform => owner?.transform;

		public override string name
		{
			get => owner != null ? owner.name : base.name;
			set { if (owner != null) owner.name = value; else base.name = value; }
		}

		public string tag
		{
			get => owner.tag;
			set => owner.tag = value;
		}

		public bool CompareTag(string tag) => owner.tag == tag;

		/// <summary>Whether the component counts as enabled (Behaviour.enabled); plain components always are.</summary>
		internal virtual bool IsEnabled => true;

		/// <summary>Called by Instantiate after the copy's fields were copied from source (for state the field copy misses).</summary>
		protected internal virtual void CopyFrom(Component source) { }

		internal virtual void Attach(GameObject go)
		{
			owner = go;
			go.components.Add(this);
			Engine.Register(this);
		}

		public T GetComponent<T>() => owner.GetComponent<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (owner != null && !destroyed)
					Engine.Refresh(this);
			}
		}

		internal override bool IsEnabled => isEnabled;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs routine at once up to its first yield, then each frame after Update.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
	}
}
