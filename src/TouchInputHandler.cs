/*
 * Polls the first touch when UpdateUserInput is called, casts a 2D ray at its world position
 * against touchInputMask, and forwards the hit object and touch phase to inputReceiver, also
 * messaging the popup manager. Touches that hit nothing only update the stored position.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchInputHandler : MonoBehaviour {
	public LayerMask touchInputMask;
	public IGameInputControl inputReceiver;

	private List<GameObject> touchList = new List<GameObject>();
	private GameObject[] touchesOld;
	private RaycastHit2D hit;
	public static Vector2 LastestTouchPosition;

	public void UpdateUserInput() {
		if (inputReceiver == null) {
			return;
		}
		if (Input.touchCount > 0) {
			// The previous frame's hit list is copied aside before being cleared.
			touchesOld = new GameObject[touchList.Count];
			touchList.CopyTo(touchesOld);
			touchList.Clear();
			Touch touch = Input.touches[0];
			Vector2 pos = Camera.main.ScreenToWorldPoint(touch.position);
			// A zero direction makes the cast a point test at pos.
			hit = Physics2D.Raycast (pos, Vector2.zero, Mathf.Infinity, touchInputMask);
			// Stored even when nothing is hit.
			LastestTouchPosition = pos;
			if (hit.collider != null) {
				GameObject temp = hit.transform.gameObject;
				touchList.Add (temp);
				if (touch.phase == TouchPhase.Began) {
					inputReceiver.UpdateInput (pos, temp, GameEnum.InputState.BEGIN);
					if (GameMessageManager.Instance != null) {
						GameMessageManager.Instance.SendMessageToPopup("touchbegin", string.Empty);
					}
				}
				if (touch.phase == TouchPhase.Ended) {
					inputReceiver.UpdateInput (pos, temp, GameEnum.InputState.END);
					if (GameMessageManager.Instance != null) {
						GameMessageManager.Instance.SendMessageToPopup("touchend", string.Empty);
					}
				}
				// Stationary touches are reported as MOVE, so the receiver gets input every frame
				// a finger is held.
				if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
					inputReceiver.UpdateInput (pos, temp, GameEnum.InputState.MOVE);
					if (GameMessageManager.Instance != null) {
						GameMessageManager.Instance.SendMessageToPopup("touchmove", string.Empty);
					}
				}
				// Cancel reaches the receiver but sends no popup message.
				if (touch.phase == TouchPhase.Canceled) {
					inputReceiver.UpdateInput (pos, temp, GameEnum.InputState.CANCEL);
				}
			}
		}
	}

	public static Vector2 GetLatestTouchPosition() {
		return LastestTouchPosition;
	}
}
