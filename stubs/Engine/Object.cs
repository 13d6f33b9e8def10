// Stand-in for Unity's UnityEngine.Object: names, ids, null-on-destroy, Instantiate, Destroy, DontDestroyOnLoad, FindObjectsOfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		[NonSerialized] int id = ++nextId;
		[NonSerialized] string objectName = "";
		[NonSerialized] internal bool destroyed;	// gone: compares equal to null
		[NonSerialized] internal bool dying;		// being destroyed (messages under way)

		public virtual string name
		{
			get => objectName;
			set => objectName = value;
		}

		/// <summary>A field-by-field copy of a plain object (an asset such as a Sprite), named "(Clone)".</summary>
		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.id = ++nextId;
			copy.objectName = objectName + "(Clone)";
			return copy;
		}

		static bool IsNull(Object o) => (object)o == null || o.destroyed;

		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null)
				return IsNull(b);
			if ((object)b == null)
				return a.destroyed;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
		public override int GetHashCode() => id;
		public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

		// ---- Instantiate ----
		public static Object Instantiate(Object original) => Cloner.Instantiate(original);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

		// ---- Destroy ----
		/// <summary>Destroys at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
				Engine.ScheduleDestroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
				Engine.DestroyNow(obj);
		}

		/// <summary>Keeps the object's root through scene loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (!IsNull(go))
				go.transform.root.gameObject.keepOnLoad = true;
		}

		// ---- Find ----
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> result = new List<T>();
			foreach (Object o in Engine.FindActive(typeof(T)))
				result.Add((T)o);
			return result.ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Object o in Engine.FindActive(typeof(T)))
				return (T)o;
			return null;
		}
	}
}
