/*
 * Lets the player drag a row of map buttons sideways, then snaps it to one of the fixed page
 * positions. When the button goes down, the pointer's world x is recorded. On each held frame the
 * parent moves by the change in pointer x, and the state becomes MOVE once a single frame's step
 * exceeds 0.015 units. On release the row snaps, and the state is WAIT until the tween completes
 * and returns it to CLICK. The page index is stored per world in PlayerPrefs and restored on
 * enable, and the dot indicators follow it.
 */
using UnityEngine;

public class MapMoveController : MonoBehaviour {
	public enum MouseState
	{
		CLICK,
		MOVE,
		WAIT,
	}
	/// <summary>
	/// Set in Awake so map buttons can read mousestate; a later instance replaces the earlier one.
	/// </summary>
	public static MapMoveController controller;

	public Transform ButtonParent;
	public int GroupIndex = 0;
	public float[] FixPosX;

	private float pointerX;
	private float lastPointerX;
	private float deltaX;
	public MouseState mousestate = MouseState.CLICK;

	public tk2dSprite[] nuts;
	public Sprite[] titleSprite;
	public SpriteRenderer title;

	void Awake()
	{
		controller = this;
	}

	void OnEnable () {
		GroupIndex = PlayerPrefs.GetInt("world" + SelectMapController.WorldIndex, 0);
		// FixPosX must have an entry for any saved index, and nuts must too.
		ButtonParent.transform.localPosition = new Vector3(FixPosX[GroupIndex],0);
		UpdateNut(GroupIndex);

		title.sprite = titleSprite[SelectMapController.WorldIndex];
	}
	
	void Update () {
		TouchProcess();
	}

	void TouchProcess()
	{
		if(Input.GetMouseButtonDown(0))
		{
			pointerX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
		}
		else if(Input.GetMouseButton(0))
		{
			lastPointerX = pointerX;
			pointerX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
			deltaX = pointerX - lastPointerX;
			if(Mathf.Abs(deltaX) > 0.015f)
				mousestate = MouseState.MOVE;

			UpdateParentPosition(deltaX);
		}
		else if(Input.GetMouseButtonUp(0))
		{
			// A plain tap leaves the state as CLICK and the page at rest, so no snap happens. A
			// slow drag leaves the state as CLICK too, and snaps.
			if(mousestate == MouseState.MOVE || (mousestate == MouseState.CLICK && ButtonParent.localPosition.x != FixPosX[GroupIndex]))
			{
				MoveParent();
			}
		}
	}

	private void UpdateParentPosition(float delta)
	{
		ButtonParent.localPosition += new Vector3(delta, 0);
	}

	private void MoveParent()
	{
		mousestate = MouseState.WAIT;
		// An offset past one unit picks the neighbouring page. For example, with FixPosX[0] = 0
		// and the parent at -1.5, the offset is -1.5, so the index goes to 1. The index is capped
		// at 1 going forward and at 0 going back, so only two pages are reached.
		if((ButtonParent.localPosition.x - FixPosX[GroupIndex]) < -1)
		{
			if(GroupIndex < 1)
			{
				GroupIndex++;
			}
		}
		else if((ButtonParent.localPosition.x - FixPosX[GroupIndex]) > 1)
		{
			if(GroupIndex > 0)
			{
				GroupIndex--;
			}
		}
		// Saved before the tween starts, so reopening this world restores the page even if the
		// tween is cut short.
		PlayerPrefs.SetInt("world" + SelectMapController.WorldIndex, GroupIndex);
		UpdateNut(GroupIndex);

		LeanTween.moveLocalX(ButtonParent.gameObject, FixPosX[GroupIndex], 0.5f)
			.setOnComplete(OnMoveFinished);
	}

	void OnMoveFinished()
	{
		mousestate = MouseState.CLICK;
	}

	private void UpdateNut(int groupindex)
	{
		for(int i = 0; i < nuts.Length; i++)
		{
			nuts[i].SetSprite("icpoint1");
		}
		// Every dot is reset first, so only the current page's dot is highlighted.
		nuts[groupindex].SetSprite("icpoint2");
	}
}
