/*
 * Sets the sprite from the current world index on Awake; spriteList needs one entry per world.
 */
using UnityEngine;

public class RandomSprite : MonoBehaviour {

	public Sprite[] spriteList;

	public SpriteRenderer renderer;

	void Awake()
	{
		RandomizeSprite();
	}
	public void RandomizeSprite()
	{
		renderer.sprite = spriteList[SelectMapController.WorldIndex];
	}
}
