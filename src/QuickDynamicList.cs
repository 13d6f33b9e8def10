/*
 * Scrolling horizontal list that keeps only the items in view. Start builds a fixed pool of item
 * copies, just enough to cover the visible area. UpdateListGraphics runs on each scroll and on
 * SetItemCount and recycles those copies between the two lists. cachedContentItems holds the
 * active items for consecutive ids starting at firstCachedItem, and unusedContentItems holds the
 * inactive spares. Start must run before SetItemCount, because itemStride and the pool are set up
 * there.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuickDynamicList : MonoBehaviour {

	public tk2dUILayout prefabItem;
	private float itemStride;
	public tk2dUIScrollableArea scrollableArea;
	public tk2dTextMesh numItemsTextMesh;
	
	public int maxItem = 1;
	
	/// <summary>
	/// The active range never spans more than this, and cached plus spare items always total this,
	/// so the spare list never runs out while filling.
	/// </summary>
	private int maxVisibleItems;
	private List<Transform> cachedContentItems = new List<Transform>();
	private List<Transform> unusedContentItems = new List<Transform>();
	/// <summary>
	/// Id of cachedContentItems[0], or -1 when nothing is cached.
	/// </summary>
	private int firstCachedItem = -1;
	
	/// <summary>
	/// Subscribed on enable and removed on disable, so a disabled list does not react to scrolling.
	/// </summary>
	void OnEnable() {
		scrollableArea.OnScroll += OnScroll;
	}
	
	void OnDisable() {
		scrollableArea.OnScroll -= OnScroll;
	}
	
	// Use this for initialization
	void Start () {
		// Detaching and hiding the template keeps it out of the content container; only its copies
		// are shown.
		prefabItem.transform.parent = null;
		prefabItem.gameObject.SetActive(false);

		// Stride is the template's bounds width, so items sit edge to edge along x.
		itemStride = (prefabItem.GetMaxBounds() - prefabItem.GetMinBounds()).x;
		// The extra copy covers partly shown items at the ends. For example, visible length 10
		// with stride 3 gives ceil(3.33) + 1 = 5 copies.
		maxVisibleItems = Mathf.CeilToInt(scrollableArea.VisibleAreaLength / itemStride) + 1;

		// create our list storage.
		float x = 0;
		for (int itemId = 0; itemId < maxVisibleItems; ++itemId) {
			tk2dUILayout newListObj = Instantiate(prefabItem) as tk2dUILayout;
			newListObj.transform.parent = scrollableArea.contentContainer.transform;
			newListObj.transform.localPosition = new Vector3(x, 0, -1);
			newListObj.transform.gameObject.SetActive(false);
			
			unusedContentItems.Add(newListObj.transform);
			
			x += itemStride;
		}

		SetItemCount(2);
	}
	
	// Fakes creating content, by reusing game objects...
	void CustomizeListObject(Transform contentRoot, int itemId) {
		// Each pooled item must carry a MapEditorItem to reload its content for the id; the item
		// is then placed at x = id * stride.
		contentRoot.GetComponent<MapEditorItem>().OnReloadContent(itemId);

		contentRoot.localPosition = new Vector3(itemId * itemStride, 0, -1);
	}
	
	public void SetItemCount(int numItems) {
		maxItem = numItems;
		UpdateListGraphics();

		if (numItemsTextMesh != null) {
			numItemsTextMesh.text = "COUNT: " + numItems.ToString();
		}
	}
	
	void OnScroll(tk2dUIScrollableArea scrollableArea) {
		UpdateListGraphics();
	}
	
	void UpdateListGraphics() {
		// Pixel offset of the view: Value runs from 0 to 1 over the scrollable distance. For
		// example, Value 0.5 with content 30 and visible 10 gives 10, so with stride 3 startItem
		// is 3.
		float scrollExtent = scrollableArea.Value * (scrollableArea.ContentLength - scrollableArea.VisibleAreaLength);
		
		int startItem = Mathf.FloorToInt(scrollExtent / itemStride);
		
		// Recalculate the content length, and set the range and scroll position to keep things visually constant.
		float newContentLength = maxItem * itemStride;
		// When the item count changed, the length is reset and Value is recomputed from the old
		// pixel offset so the view does not jump.
		if (!Mathf.Approximately(newContentLength, scrollableArea.ContentLength)) {
			// Content shorter than the view cannot scroll, so every active item goes back to the
			// spares and the list refills from item 0.
			if (newContentLength < scrollableArea.VisibleAreaLength) {
				// Not enough content, reset scroll to 0
				scrollableArea.Value = 0;
				
				// We won't be able to scroll, so un-use all the content first
				for (int i = 0; i < cachedContentItems.Count; ++i) {
					cachedContentItems[i].gameObject.SetActive(false);
					unusedContentItems.Add(cachedContentItems[i]);
				}
				
				cachedContentItems.Clear();
				firstCachedItem = -1;
				startItem = 0;
			}
			
			scrollableArea.ContentLength = newContentLength;
			if (scrollableArea.ContentLength > 0)
				scrollableArea.Value = scrollExtent / (scrollableArea.ContentLength - scrollableArea.VisibleAreaLength);
			
		}
		
		// Exclusive end of the needed range, capped at the item count.
		int endItem = Mathf.Min(startItem + maxVisibleItems, maxItem);
	
		// clean first set of items.
		while (firstCachedItem >= 0 && firstCachedItem < startItem) {
			// Items with ids before startItem are deactivated and moved from the front to the
			// spares.
			++firstCachedItem;
			cachedContentItems[0].gameObject.SetActive(false);
			unusedContentItems.Add(cachedContentItems[0]);
			cachedContentItems.RemoveAt(0);
			
			if (cachedContentItems.Count == 0)
				firstCachedItem = -1;
		}
		
		// clean up after that
		while (firstCachedItem >= 0 && (firstCachedItem + cachedContentItems.Count) > endItem) {
			// Items at or past endItem are moved from the back to the spares.
			cachedContentItems[cachedContentItems.Count-1].gameObject.SetActive(false);
			unusedContentItems.Add(cachedContentItems[cachedContentItems.Count-1]);
			cachedContentItems.RemoveAt(cachedContentItems.Count-1);
			
			if (cachedContentItems.Count == 0)
				firstCachedItem = -1;
		}
		
		// add in new objects...
		if (firstCachedItem < 0) {
			// Nothing is cached, so the whole range is filled from startItem.
			firstCachedItem = startItem;

			int lastItemID = Mathf.Min(firstCachedItem + maxVisibleItems, maxItem);
			for (int itemId = firstCachedItem; itemId < lastItemID; ++itemId) {
				Transform newContentObj = unusedContentItems[0];
				cachedContentItems.Add(newContentObj);
				unusedContentItems.RemoveAt(0);
				
				CustomizeListObject(newContentObj, itemId);
				
				newContentObj.gameObject.SetActive(true);
			}
		}
		else {
			// After scrolling back, items are prepended one id at a time until the run starts at
			// startItem.
			while (firstCachedItem > startItem) {
				--firstCachedItem;
				
				Transform newContentObj = unusedContentItems[0];
				unusedContentItems.RemoveAt(0);
				cachedContentItems.Insert(0, newContentObj);
				
				CustomizeListObject(newContentObj, firstCachedItem);
				newContentObj.gameObject.SetActive(true);
			}
			
			// Extends the run forward until it reaches endItem.
			while ((firstCachedItem + cachedContentItems.Count) < endItem) {
				Transform newContentObj = unusedContentItems[0];
				unusedContentItems.RemoveAt(0);
				
				CustomizeListObject(newContentObj, firstCachedItem + cachedContentItems.Count);
				
				cachedContentItems.Add(newContentObj);
				
				newContentObj.gameObject.SetActive(true);
			}
		}
	}
	
}
