// Stand-in for UnityEngine's Transform hierarchy (local/world position, rotation, scale composed as TRS,
// sibling order, Find, enumeration) and RectTransform (anchoredPosition, sizeDelta, anchors, pivot, rect).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPositionValue;
		internal Quaternion localRotationValue = Quaternion.identity;
		internal Vector3 localScaleValue = Vector3.one;
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		protected internal Transform() { }

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRotationValue : parentT.rotation * localRotationValue; }
			set { localRotationValue = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// This stub multiplies the local scales of the chain component by component and ignores
		/// rotation, while Unity derives lossyScale from the world matrix, so the two can differ
		/// under a rotated, non-uniformly scaled parent.
		/// </summary>
		public Vector3 lossyScale { get { return parentT == null ? localScaleValue : Vector3.Scale(parentT.lossyScale, localScaleValue); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPosition + localRotationValue * Vector3.Scale(localScaleValue, p);
			return parentT == null ? v : parentT.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(localRotationValue) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - localPosition);
			Vector3 s = localScaleValue;
			return new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
		}

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentT) if (t == p) return true; return false; }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p != null && p.IsChildOf(this)) return;
			Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
			Engine.Reparent(this, p, -1);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(ps.x != 0 ? scale.x / ps.x : 0, ps.y != 0 ? scale.y / ps.y : 0, ps.z != 0 ? scale.z / ps.z : 0);
			}
			Engine.Refresh(gameObject);
		}

		internal List<Transform> Siblings { get { return parentT != null ? parentT.children : Engine.RootTransforms(gameObject.sd); } }
		public int GetSiblingIndex() { return Siblings.IndexOf(this); }
		public void SetSiblingIndex(int index) { Engine.Reparent(this, parentT, index); }
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children) if (c.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		[Obsolete("FindChild has been deprecated. Use Transform.Find instead (UnityUpgradable) -> Find([mscorlib] System.String)", false)]
		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }

		/// <summary>Replaces this Transform by a RectTransform (AddComponent&lt;RectTransform&gt;).</summary>
		internal void BecomeRect()
		{
			var rt = new RectTransform { localPositionValue = localPositionValue, localRotationValue = localRotationValue, localScaleValue = localScaleValue };
			rt.go = go; rt.parentT = parentT; rt.children = children;
			foreach (Transform c in children) c.parentT = rt;
			List<Transform> sib = Siblings;
			sib[sib.IndexOf(this)] = rt;
			go.comps[0] = rt;
			destroyed = true;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100f, 100f);

		Vector2 ParentSize { get { return parentT is RectTransform p ? p.rect.size : Vector2.zero; } }
		Vector2 AnchorReference
		{
			get
			{
				if (!(parentT is RectTransform p)) return Vector2.zero;
				Rect r = p.rect;
				return new Vector2(r.x + r.width * (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x), r.y + r.height * (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y));
			}
		}
		public Vector2 anchoredPosition
		{
			get { return (Vector2)localPosition - AnchorReference; }
			set { Vector2 a = AnchorReference; localPosition = new Vector3(value.x + a.x, value.y + a.y, localPosition.z); }
		}
		public Rect rect
		{
			get
			{
				Vector2 ps = ParentSize;
				Vector2 size = new Vector2(sizeDelta.x + (anchorMax.x - anchorMin.x) * ps.x, sizeDelta.y + (anchorMax.y - anchorMin.y) * ps.y);
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}
	}
}
