// Stand-in for Unity's Transform: the parent/children tree and local position/rotation/scale composed into world values.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		internal Transform() { }

		// ---- hierarchy ----
		public Transform parent
		{
			get => parentTransform;
			set => SetParent(value, true);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentTransform != null)
					t = t.parentTransform;
				return t;
			}
		}

		public void SetParent(Transform newParent) => SetParent(newParent, true);

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == null)
				newParent = null;	// a destroyed parent counts as none
			if (newParent == parentTransform)
				return;
			for (Transform t = newParent; t != null; t = t.parentTransform)
				if (t == this)
				{
					Debug.LogError("SetParent: " + name + " cannot be parented under its own child " + newParent.name);
					return;
				}
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays)
			{
				localRot = newParent == null ? rot : Quaternion.Inverse(newParent.rotation) * rot;
				localPos = newParent == null ? pos : newParent.InverseTransformPoint(pos);
				localScl = newParent == null ? scale : Divide(scale, newParent.lossyScale);
			}
			if (owner != null)
				Engine.Refresh(owner);
		}

		/// <summary>
		/// The enumerator walks a copy of the child list, so a foreach that reparents children
		/// still visits every child there was when the loop began. Unity's enumerator reads the
		/// live child list by index, so reparenting children inside such a loop there skips some of
		/// them.
		/// </summary>
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		// ---- local values ----
		public Vector3 localPosition
		{
			get => localPos;
			set => localPos = value;
		}

		public Quaternion localRotation
		{
			get => localRot;
			set => localRot = value;
		}

		public Vector3 localScale
		{
			get => localScl;
			set => localScl = value;
		}

		public Vector3 localEulerAngles
		{
			get => localRot.eulerAngles;
			set => localRot = Quaternion.Euler(value);
		}

		// ---- world values ----
		public Vector3 position
		{
			get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
			set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
			set => localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		/// <summary>The world scale, ignoring the skew that rotated parents would give.</summary>
		public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPos + localRot * Vector3.Scale(localScl, p);
			return parentTransform == null ? v : parentTransform.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
			return Divide(Quaternion.Inverse(localRot) * (v - localPos), localScl);
		}

		static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		// ---- engine side ----
		/// <summary>Takes the place of old (a Transform of another kind) in its object and tree.</summary>
		internal void ReplaceTransform(Transform old)
		{
			GameObject go = old.owner;
			localPos = old.localPos;
			localRot = old.localRot;
			localScl = old.localScl;
			parentTransform = old.parentTransform;
			if (parentTransform != null)
				parentTransform.children[parentTransform.children.IndexOf(old)] = this;
			children = old.children;
			foreach (Transform child in children)
				child.parentTransform = this;
			old.children = new List<Transform>();
			old.parentTransform = null;
			old.destroyed = true;
			owner = go;
			go.components[0] = this;
			Engine.Register(this);
		}
	}
}
