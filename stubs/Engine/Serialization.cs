// Stand-in for Unity's serializer as Instantiate and a scene load use it: serialized fields start filled and are deep-copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050	// IsNotSerialized / TypeAttributes.Serializable: the [NonSerialized] and [Serializable] marks

namespace UnityEngine
{
	/// <summary>
	/// Serialized fields of game types: public or [SerializeField], not static, readonly or [NonSerialized], of a
	/// serializable type. Fields declared by the stand-ins (this assembly) are their state: all of them are copied,
	/// except delegates and [NonSerialized] engine bookkeeping.
	/// </summary>
	internal static class Cloner
	{
		/// <summary>
		/// Nested [Serializable] objects are filled and copied only down to seven levels here,
		/// where Unity's serializer stops at a depth of ten.
		/// </summary>
		const int MaxDepth = 7;
		static readonly Assembly Stubs = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] cached))
				return cached;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type k = type; k != null && k != typeof(object); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (k.Assembly == Stubs || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)))
						list.Add(f);
				}
			return fieldCache[type] = list.ToArray();
		}

		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray || IsList(t))
			{
				Type e = t.IsArray ? (t.GetArrayRank() == 1 ? t.GetElementType() : null) : t.GetGenericArguments()[0];
				return e != null && !e.IsArray && !IsList(e) && Serializable(e);
			}
			if (t.IsValueType && t.Assembly == Stubs)
				return true;
			return PlainSerializable(t);
		}

		/// <summary>A [Serializable] class or struct of the game (copied as a new instance, not shared).</summary>
		static bool PlainSerializable(Type t) =>
			(t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsInterface && !t.IsGenericType
			&& !t.IsPrimitive && !t.IsEnum && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
			&& t.Assembly != Stubs && !(t.Namespace ?? "").StartsWith("System");

		static object New(Type t)
		{
			try
			{
				return Activator.CreateInstance(t, true);
			}
			catch (MissingMethodException)
			{
				return RuntimeHelpers.GetUninitializedObject(t);
			}
		}

		/// <summary>What a scene-loaded component starts with: empty lists and arrays, "" strings, new [Serializable] objects.</summary>
		internal static void InitSerialized(object obj, int depth = 0)
		{
			foreach (FieldInfo f in Fields(obj.GetType()))
			{
				if (f.DeclaringType.Assembly == Stubs)
					continue;
				Type t = f.FieldType;
				object v = f.GetValue(obj);
				if (t == typeof(string))
				{
					if (v == null)
						f.SetValue(obj, "");
				}
				else if (t.IsArray)
				{
					if (v == null)
						f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
				}
				else if (IsList(t))
				{
					if (v == null)
						f.SetValue(obj, Activator.CreateInstance(t));
				}
				else if (PlainSerializable(t) && depth < MaxDepth)
				{
					v ??= New(t);
					InitSerialized(v, depth + 1);
					f.SetValue(obj, v);
				}
			}
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in Fields(source.GetType()))
				f.SetValue(target, Copy(f.GetValue(source), map, depth));
		}

		/// <summary>A copy of a field value: engine objects remapped into the copied hierarchy, containers deep-copied.</summary>
		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null)
				return null;
			if (v is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string)
				return v;
			if (v is Array a && a.Rank == 1)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(Copy(a.GetValue(i), map, depth), i);
				return copy;
			}
			if (IsList(t))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v)
					copy.Add(Copy(item, map, depth));
				return copy;
			}
			if (PlainSerializable(t) && depth < MaxDepth)
			{
				object copy = New(t);
				CopyFields(v, copy, map, depth + 1);
				return copy;
			}
			return v;	// structs by value; other state of the stand-ins shared
		}

		// ---- Instantiate ----
		internal static Object Instantiate(Object original)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
				return original.ShallowCopy();

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sourceComponents = new List<Component>();
			GameObject copy;
			Engine.suspend++;
			try
			{
				copy = CopyTree(source, null, map, sourceComponents);
				foreach (Component c in sourceComponents)
				{
					Component target = (Component)map[c];
					CopyFields(c, target, map, 0);
					target.CopyFrom(c);
				}
				copy.name = source.name + "(Clone)";
				copy.transform.position = source.transform.position;
				copy.transform.rotation = source.transform.rotation;
			}
			finally
			{
				Engine.suspend--;
			}
			Engine.Refresh(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> sourceComponents)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.activeSelf };
			map[source] = go;
			if (source.transform.GetType() != typeof(Transform))
				go.AddComponent(source.transform.GetType());
			if (parent != null)
				go.transform.SetParent(parent, false);
			foreach (Component c in source.components)
			{
				if (c.destroyed)
					continue;
				Component target = c is Transform ? go.transform : (Component)New(c.GetType());
				if (!(c is Transform))
					target.Attach(go);
				map[c] = target;
				sourceComponents.Add(c);
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, go.transform, map, sourceComponents);
			return go;
		}
	}
}
