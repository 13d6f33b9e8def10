/*
 * Hooks for a plain colored gem, most of them empty. OnClear plays a pooled bloom, particles and a
 * sound, hides the tile and returns the break delay. UpdateGraphic picks the sprite from the
 * color.
 */
using UnityEngine;

public class NormalGem {
	
	public static void OnCreated(Tile tile) {
	}
	public static float TransformProcess(Tile tile) {
		return 0f;
	}
	public static void OnUpgrade(Tile tile) {
	}
	
	public static void OnTurnEnded(Tile tile) {
	}
	
	public static float OnClear(Tile tile) {
		float delay = GameConsts.TIME_BREAK_ANIMATION;
		
		var breakbloom = ObjectManager.Instance.GetBundleEffect("gem_break_bloom");
		breakbloom.transform.position = tile.transform.position;
		// Grows from 0.05 to 0.3 over 0.5s, while the fade starts at 0.2s and lasts 0.3s, so both
		// end together.
		breakbloom.transform.localScale = Vector3.one * 0.05f;
		LeanTween.scale(breakbloom,Vector3.one*0.3f,0.5f);
		LeanTween.delayedCall(0.2f,()=> {
			LeanTween.alpha(breakbloom,0f,0.3f).setSprite().setOnComplete(() => {
				// Color and scale are reset after the return, so the pooled effect starts fresh
				// for its next user.
				ObjectManager.Instance.ReturnBundleEffect(breakbloom);
				breakbloom.GetComponent<tk2dSprite>().color = Color.white;
				breakbloom.transform.localScale = Vector3.one;
			});
		});

		ObjectManager.Instance.particleSpitter.SpitGemBreak(tile.transform.position,tile.tileData.tileColor);
		tile.SetTileActive(false);
		AudioController.PlaySFX("sfx_clr");
		return delay;
	}
	
	public static void UpdateGraphic(Tile tile) {
		tile.ResetDisplay();
		// The sprite name is "Gem" followed by the color's integer value.
		tile.SetTileSprite("Gem" + ((int)tile.tileData.tileColor));
		tile.SetTileActive(true);
		tile.SetTileEnhanceActive(false);
		tile.SetTileBundleEffect(string.Empty);
	}
	
	public static void Activate(Grid grid, Tile tile) {
	}
}
