// Stands in for UnityEngine.RectTransform, RectTransformUtility, Canvas and CanvasGroup: UI layout state with the
// anchor/pivot arithmetic of Unity (a rect's size from its parent's rect, anchors and sizeDelta).
using System;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }
		public enum Axis { Horizontal = 0, Vertical = 1 }

		Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
		Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
		Vector2 _sizeDelta = new Vector2(100f, 100f);
		Vector2 _pivot = new Vector2(0.5f, 0.5f);

		public RectTransform() { }

		public Vector2 anchorMin { get => _anchorMin; set => _anchorMin = value; }
		public Vector2 anchorMax { get => _anchorMax; set => _anchorMax = value; }
		public Vector2 sizeDelta { get => _sizeDelta; set => _sizeDelta = value; }
		public Vector2 pivot { get => _pivot; set => _pivot = value; }

		Rect ParentRect
		{
			get
			{
				RectTransform p = parent as RectTransform;
				return p != null ? p.rect : new Rect(0f, 0f, 0f, 0f);
			}
		}

		/// <summary>Where the anchors put the pivot, in the parent's local space, before anchoredPosition.</summary>
		Vector2 AnchorReference
		{
			get
			{
				Rect pr = ParentRect;
				float ax = Mathf.LerpUnclamped(_anchorMin.x, _anchorMax.x, _pivot.x);
				float ay = Mathf.LerpUnclamped(_anchorMin.y, _anchorMax.y, _pivot.y);
				return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
			}
		}

		public Vector2 anchoredPosition
		{
			get
			{
				Vector3 lp = localPosition;
				Vector2 r = AnchorReference;
				return new Vector2(lp.x - r.x, lp.y - r.y);
			}
			set
			{
				Vector2 r = AnchorReference;
				localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z);
			}
		}

		public Vector3 anchoredPosition3D
		{
			get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
			set { anchoredPosition = new Vector2(value.x, value.y); Vector3 lp = localPosition; lp.z = value.z; localPosition = lp; }
		}

		public Rect rect
		{
			get
			{
				Rect pr = ParentRect;
				float w = pr.width * (_anchorMax.x - _anchorMin.x) + _sizeDelta.x;
				float h = pr.height * (_anchorMax.y - _anchorMin.y) + _sizeDelta.y;
				return new Rect(-_pivot.x * w, -_pivot.y * h, w, h);
			}
		}

		public Vector2 offsetMin
		{
			get => anchoredPosition - Vector2.Scale(_sizeDelta, _pivot);
			set
			{
				Vector2 offset = value - (anchoredPosition - Vector2.Scale(_sizeDelta, _pivot));
				_sizeDelta -= offset;
				anchoredPosition += Vector2.Scale(offset, Vector2.one - _pivot);
			}
		}

		public Vector2 offsetMax
		{
			get => anchoredPosition + Vector2.Scale(_sizeDelta, Vector2.one - _pivot);
			set
			{
				Vector2 offset = value - (anchoredPosition + Vector2.Scale(_sizeDelta, Vector2.one - _pivot));
				_sizeDelta += offset;
				anchoredPosition += Vector2.Scale(offset, _pivot);
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			int i = (int)axis;
			Rect pr = ParentRect;
			float parentSize = i == 0 ? pr.width : pr.height;
			Vector2 sd = _sizeDelta;
			sd[i] = size - parentSize * (_anchorMax[i] - _anchorMin[i]);
			_sizeDelta = sd;
		}

		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
		{
			int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
			bool end = edge == Edge.Top || edge == Edge.Right;
			float anchor = end ? 1f : 0f;
			Vector2 min = _anchorMin, max = _anchorMax;
			min[axis] = anchor;
			max[axis] = anchor;
			_anchorMin = min;
			_anchorMax = max;
			Vector2 sd = _sizeDelta;
			sd[axis] = size;
			_sizeDelta = sd;
			Vector2 pos = anchoredPosition;
			pos[axis] = end ? -inset - size * (1f - _pivot[axis]) : inset + size * _pivot[axis];
			anchoredPosition = pos;
		}

		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			Rect r = rect;
			fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
			fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
			fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
		}

		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			GetLocalCorners(fourCornersArray);
			for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
		}
	}

	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
			return cam.WorldToScreenPoint(worldPoint);
		}

		/// <summary>The screen point as a point in the rectangle's local plane (camera null: an overlay canvas).</summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			if (rect == null) return false;
			Vector3 world;
			if (cam == null)
				world = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
			else
			{
				Ray ray = cam.ScreenPointToRay(screenPoint);
				Vector3 normal = rect.rotation * Vector3.back;
				float denom = Vector3.Dot(normal, ray.direction);
				if (Math.Abs(denom) < 1E-06f) return false;
				float dist = Vector3.Dot(normal, rect.position - ray.origin) / denom;
				if (dist < 0f) return false;
				world = ray.GetPoint(dist);
			}
			localPoint = rect.InverseTransformPoint(world);
			return true;
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local) && rect.rect.Contains(local);
		}
	}

	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
		public Camera worldCamera { get; set; }
		public float scaleFactor { get; set; } = 1f;
		public float planeDistance { get; set; } = 100f;
		public int sortingOrder { get; set; }
		public bool overrideSorting { get; set; }
		public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;

		/// <summary>
		/// An empty body in this stub; Unity's ForceUpdateCanvases runs pending layout and canvas
		/// rebuilds at once, so nothing changes here.
		/// </summary>
		public static void ForceUpdateCanvases() { }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}
}
