/*
 * Animates a bottle that slides in, takes tiles, and later sends them back to their grids. Most
 * methods schedule their work through LeanTween after a delay and return a duration, so callers
 * can chain the next step. The animating flag becomes true when ShowBottle is called and false
 * only when HideBottle's tween completes. PutTileInBottle shrinks and spins a tile and records it;
 * ReturnAllTilesToGrids moves each recorded tile back, regrows it, and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class NoMoreMoveBottle : MonoBehaviour {

	public List<Tile> tileList;

	public tk2dSprite bottleSprite;

	public Transform bottleBase;

	public Transform bottleCap1;

	public GameObject openedTop1;
	public GameObject closedTop1;

	public Transform bottomPoint1;

	public Transform topPoint1;

	public Transform originPoint;
	public Transform showupPoint;

	public bool animating;

	public float ShowBottle(float delayTime)
	{
		animating = true;

		float time = 0.5f;
		LeanTween.delayedCall(
			delayTime, 
			()=>{
				// Jumping to the start point first makes each slide begin from the same place,
				// whatever an earlier tween left behind.
				bottleBase.position = originPoint.position;
				LeanTween.move(bottleBase.gameObject, showupPoint.position, time);
			});
		return time;
	}

	public float HideBottle(float delayTime)
	{
		float time = 0.5f;
		LeanTween.delayedCall(
			delayTime, 
			()=>{
				bottleBase.position = showupPoint.position;
				LeanTween.move(bottleBase.gameObject, originPoint.position, time)
					.setOnComplete(()=>{
						animating = false;
					});
			});
		return time;
	}

	public float OpenCap(float delayTime)
	{
		float time = 0.1f;
		LeanTween.delayedCall(
			delayTime, 
			()=>{
			});
		return time;
	}

	public float CloseCap(float delayTime)
	{
		float time = 0.1f;
		LeanTween.delayedCall(
			delayTime, 
			()=>{
			});
		return time;
	}

	public float ActiveSwapping(float delayTime)
	{
		float time = 0;
		LeanTween.delayedCall(delayTime, ()=>{
		});
		return time;
	}

	public float PutTileInBottle(Tile t, float delayTime)
	{
		// Scaling x and y to zero while keeping z at 1 shrinks the tile flat; the returned 0.5
		// matches the tween length.
		LeanTween.scale(t.gameObject, new Vector3(0, 0, 1), 0.5f);
		LeanTween.rotateAround(t.gameObject, Vector3.forward, 360, 0.5f);

		tileList.Add(t);
		return 0.5f;
	}

	public float ReturnAllTilesToGrids(float delayTime)
	{
		LeanTween.delayedCall(
			delayTime, 
			()=>{
				for(int i = 0; i < tileList.Count; i++)
				{
					// The loop-local t is captured by the inner delayed call, so each call
					// restores its own tile.
					Tile t = tileList[i];
					t.grid.MoveTileToCenter(0.05f, Tile.MoveFinishType.NO_ACTION);
			
					LeanTween.delayedCall(
						0.05f,
						()=>{
							LeanTween.scale(t.gameObject, new Vector3(1, 1, 1), 0.5f);
							LeanTween.rotateAround(t.gameObject, Vector3.back, 360, 0.5f);

						});
				}
				// Clearing right after scheduling is fine because each delayed closure already
				// holds its own tile.
				tileList.Clear();
			});
		// 0.55 is the 0.05 move delay plus the 0.5 regrow, counted from the outer delay.
		return 0.55f;
	}
}
