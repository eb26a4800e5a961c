// Stand-in for SuperScrollView's LoopListView2 / LoopListViewItem2: a recycled list whose items come from a
// factory callback. Headless there is no viewport, so every index from 0 up to the item count (or, for an
// unbounded count of -1, up to the first null the factory returns) is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SuperScrollView
{
	[Serializable]
	public class ItemPrefabConfData
	{
		public GameObject mItemPrefab;
		public float mPadding;
		public int mInitCreateCount;
		public float mStartPosOffset;
	}

	public class LoopListViewInitParam
	{
		public float mDistanceForRecycle0 = 300f;
		public float mDistanceForNew0 = 200f;
		public float mDistanceForRecycle1 = 300f;
		public float mDistanceForNew1 = 200f;
		public float mSmoothDumpRate = 0.3f;
		public float mSnapFinishThreshold = 0.01f;
		public float mSnapVecThreshold = 145f;
		public float mItemDefaultWithPaddingSize = 20f;

		public static LoopListViewInitParam CopyDefaultInitParam() { return new LoopListViewInitParam(); }
	}

	public class LoopListViewItem2 : MonoBehaviour
	{
		public int ItemIndex { get; set; } = -1;
		public int ItemId { get; set; } = -1;
		public string ItemPrefabName { get; set; }
		public bool IsInitHandlerCalled { get; set; }
		public object UserObjectData { get; set; }
		public LoopListView2 ParentListView { get; set; }
	}

	public class LoopListView2 : MonoBehaviour
	{
		/// <summary>Item prefabs by their GameObject name; a descendant of the list with the name also serves.</summary>
		public List<ItemPrefabConfData> ItemPrefabDataList = new List<ItemPrefabConfData>();

		/// <summary>Where shown items live; the list's own transform when unset.</summary>
		public Transform ContainerTrans;

		private const int UnboundedCap = 10000;

		private Func<LoopListView2, int, LoopListViewItem2> _onGetItemByIndex;
		private readonly List<LoopListViewItem2> _shown = new List<LoopListViewItem2>();
		private readonly Dictionary<string, List<LoopListViewItem2>> _pool = new Dictionary<string, List<LoopListViewItem2>>();
		private readonly Dictionary<string, GameObject> _templates = new Dictionary<string, GameObject>();
		private int _itemTotalCount;
		private int _nextItemId;

		public bool ListViewInited { get; private set; }
		public int ItemTotalCount => _itemTotalCount;
		public int ShownItemCount => _shown.Count;
		public int MovedToItemIndex { get; private set; }
		public float MovedToOffset { get; private set; }

		/// <summary>
		/// initParam is ignored in this stub, whereas SuperScrollView reads its recycle and snap
		/// distances to drive scrolling.
		/// </summary>
		public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex, LoopListViewInitParam initParam = null)
		{
			_onGetItemByIndex = onGetItemByIndex;
			_itemTotalCount = itemTotalCount;
			// Only mItemPrefab is read here; padding, start offset and initial create count are
			// ignored, whereas the plugin uses them to place items and pre-fill its pool.
			foreach (var conf in ItemPrefabDataList)
				if (conf != null && conf.mItemPrefab != null)
				{
					_templates[conf.mItemPrefab.name] = conf.mItemPrefab;
					conf.mItemPrefab.SetActive(false);
				}
			ListViewInited = true;
			RefreshAllShownItem();
		}

		public void SetListItemCount(int itemCount, bool resetPos = true)
		{
			_itemTotalCount = itemCount;
			if (resetPos) MovePanelToItemIndex(0, 0f);
			RefreshAllShownItem();
		}

		/// <summary>Recycles every shown item and asks the factory again for each shown index.</summary>
		public void RefreshAllShownItem()
		{
			if (!ListViewInited || _onGetItemByIndex == null) return;
			RecycleAllItem();
			var end = _itemTotalCount < 0 ? UnboundedCap : _itemTotalCount;
			for (var i = 0; i < end; i++)
			{
				var item = _onGetItemByIndex(this, i);
				if (item == null) break;
				item.ItemIndex = i;
				_shown.Add(item);
			}
		}

		public void RefreshItemByItemIndex(int itemIndex)
		{
			var pos = _shown.FindIndex(x => x.ItemIndex == itemIndex);
			if (pos < 0 || _onGetItemByIndex == null) return;
			Recycle(_shown[pos]);
			var item = _onGetItemByIndex(this, itemIndex);
			if (item == null)
			{
				_shown.RemoveAt(pos);
				return;
			}
			item.ItemIndex = itemIndex;
			_shown[pos] = item;
		}

		public void ResetListView(bool resetPos = true)
		{
			if (resetPos) MovePanelToItemIndex(0, 0f);
		}

		public void MovePanelToItemIndex(int itemIndex, float offset)
		{
			// Only records the target in this stub; nothing scrolls, unlike SuperScrollView, which
			// moves the content and refreshes the visible items.
			MovedToItemIndex = itemIndex;
			MovedToOffset = offset;
		}

		public LoopListViewItem2 GetShownItemByIndex(int index)
		{
			return index >= 0 && index < _shown.Count ? _shown[index] : null;
		}

		public LoopListViewItem2 GetShownItemByItemIndex(int itemIndex)
		{
			return _shown.Find(x => x.ItemIndex == itemIndex);
		}

		/// <summary>A pooled item of that prefab, or a new copy of the prefab under the container.</summary>
		public LoopListViewItem2 NewListViewItem(string itemPrefabName)
		{
			if (_pool.TryGetValue(itemPrefabName, out var free) && free.Count > 0)
			{
				var pooled = free[free.Count - 1];
				free.RemoveAt(free.Count - 1);
				pooled.gameObject.SetActive(true);
				return pooled;
			}
			var template = FindTemplate(itemPrefabName);
			var parent = ContainerTrans != null ? ContainerTrans : transform;
			GameObject go;
			if (template != null)
			{
				go = Instantiate(template, parent);
			}
			else
			{
				// An unknown prefab name gives a new empty GameObject in this stub, where
				// SuperScrollView returns null.
				go = new GameObject(itemPrefabName);
				go.transform.SetParent(parent);
			}
			go.name = itemPrefabName;
			var item = go.GetComponent<LoopListViewItem2>() ?? go.AddComponent<LoopListViewItem2>();
			item.ItemPrefabName = itemPrefabName;
			item.ParentListView = this;
			item.ItemId = _nextItemId++;
			go.SetActive(true);
			return item;
		}

		private GameObject FindTemplate(string name)
		{
			if (_templates.TryGetValue(name, out var found) && found != null) return found;
			var t = FindDescendant(transform, name);
			if (t == null) return null;
			t.gameObject.SetActive(false);
			_templates[name] = t.gameObject;
			return t.gameObject;
		}

		private static Transform FindDescendant(Transform parent, string name)
		{
			for (var i = 0; i < parent.childCount; i++)
			{
				var child = parent.GetChild(i);
				if (child.name == name) return child;
				var deeper = FindDescendant(child, name);
				if (deeper != null) return deeper;
			}
			return null;
		}

		private void RecycleAllItem()
		{
			foreach (var item in _shown) Recycle(item);
			_shown.Clear();
		}

		private void Recycle(LoopListViewItem2 item)
		{
			if (item == null) return;
			item.gameObject.SetActive(false);
			var key = item.ItemPrefabName ?? string.Empty;
			if (!_pool.TryGetValue(key, out var list)) _pool[key] = list = new List<LoopListViewItem2>();
			if (!list.Contains(item)) list.Add(item);
		}
	}
}
