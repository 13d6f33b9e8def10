/*
 * Represents one board cell in a tile-matching board: its type, color, health and behavior flags,
 * its sprites and its clear/transform timing. SetTileProperties turns a tile type into capability
 * flags and a color, then redraws through UpdateTileDisplay. Each lifecycle step (creation,
 * transform, upgrade, turn end, clear) switches on the tile type and hands the tile to a static
 * per-type class, which returns a duration where timing matters. Damage lowers health and calls
 * Clear at zero. Clear scores the tile and plays the exit, then after the returned delay detaches
 * it from its Grid and returns it to the object pool.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;

public class Tile : MonoBehaviour {
	public tk2dSpriteCollectionData defaultGemCollection;
	public tk2dSprite mainRender;
	public tk2dSpriteAnimator mainAnimator;
	public tk2dClippedSprite enhancementRender;
	public tk2dSpriteAnimator enhancementAnimator;
	public MeshRenderer mainMeshRenderer;
	public MeshRenderer enhancementMeshRenderer;
	public Transform tileEffect;
	public LTDescr moveAction;
	public LTDescr moveFinishAction;

	public TileData tileData;
	public int Id;
	/// <summary>
	/// Score this tile awards when cleared; SetValue only raises it, and only ResetProperties
	/// lowers it back to 0.
	/// </summary>
	private int value;
	public Grid grid; 
	// for combined change state only;
	public Tile combinedTarget;
	// properties
	public bool isColored;
	public bool isDroppable;
	public bool isSwappable;
	public bool isDestroyable;
	public bool isSensitive;
	public bool isSpecialActivable;
	// changable runtime properties
	public bool isMoving;
	/// <summary>
	/// Set by Clear while the exit animation runs, so a second Clear on the same tile is ignored
	/// until the pooled return.
	/// </summary>
	public bool isOnClearingProcess;
	/// <summary>
	/// True while a TransformInto animation with a positive duration is still playing.
	/// </summary>
	public bool isTransforming;


	public enum MoveFinishType {
		NO_ACTION = 0,
		NO_ACTION_DIAGONAL = 1,
		SWAP = 2,
		BOUNCE = 3,
		GROW = 4
	}

	#region Primary Methods

	void Awake() {
		// A fresh TileData per instance; TransformInto later replaces it with the reference it is
		// given.
		tileData = new TileData ();
		// Any animator or mesh renderer left unassigned is taken from the same GameObject as its
		// sprite, so mainRender and enhancementRender must be assigned.
		if (mainAnimator == null) {
			mainAnimator = mainRender.GetComponent<tk2dSpriteAnimator> ();
		}
		if (enhancementAnimator == null) {
			enhancementAnimator = enhancementRender.GetComponent<tk2dSpriteAnimator> ();
		}
		if (mainMeshRenderer == null) {
			mainMeshRenderer = mainRender.GetComponent<MeshRenderer> ();
		}
		if (enhancementMeshRenderer == null) {
			enhancementMeshRenderer = enhancementRender.GetComponent<MeshRenderer> ();
		}
	}
	// Initialize, set all to Default
	public void ResetProperties() {
		// Returns a pooled tile to a blank, hidden state: NOT_REAL type, no color, zero health and
		// score, every flag off.
		tileData.tileType = TileData.TileType.NOT_REAL;
		tileData.tileColor = TileData.TileColor.NONE;
		tileData.tileHealth = 0;
		isColored = false;
		isDroppable = false;
		isSwappable = false;
		isDestroyable = false;
		isSensitive = false;
		isSpecialActivable = false;
		isMoving = false;
		isOnClearingProcess = false;
		isTransforming = false;
		value = 0;
		// Running tweens on this GameObject are paused here.
		if (LeanTween.isTweening(gameObject)) {
			LeanTween.pause (gameObject);
		}
		// Any attached effect is handed back to the ObjectManager and the reference dropped, so a
		// reused tile starts with none.
		if (tileEffect != null) {
			ObjectManager.Instance.ReturnUnknownThings(tileEffect.gameObject);
			tileEffect = null;
		}
		ResetDisplay ();
	}

	/// <summary>
	/// Keeps the highest score offered, e.g. value 10 then SetValue(5) stays 10, while SetValue(20)
	/// makes it 20.
	/// </summary>
	public void SetValue(int newVal) {
		if (value < newVal) {
			value = newVal;
		}
	}

	public int GetValue() {
		return value;
	}
	// 이 타일을 새로운 데이터에 맞춰서 가공합니다. 이후에 타일 데이터가 변경되었을 시 SetTileProperties을 다시 호출해줘야 합니다.
	// this method configure this tile. after changing tile data, you have to call this method again.
	public void SetTileProperties(TileData.TileType gtype, TileData.TileColor gcolor = TileData.TileColor.RED, int ghealth = 0) {
		tileData.tileType = gtype;
		// Color starts as NONE on every call, so types that never call SetTileColor (NOT_REAL,
		// NO_INIT_GEM_SLOT) end with no color; tileHealth is only written for ICE_BOMB_GEM, STONE,
		// MONSTER and TREASURE and otherwise keeps its old value.
		tileData.tileColor = TileData.TileColor.NONE;
		combinedTarget = null;
		isColored = false;
		isDroppable = false;
		isSwappable = false;
		isDestroyable = false;
		isSensitive = false;
		isSpecialActivable = false;
		switch (gtype) {
		case TileData.TileType.NOT_REAL:
			break;
		case TileData.TileType.NO_INIT_GEM_SLOT:
			break;
		case TileData.TileType.NORMAL_GEM:
			isColored = true;
			isDroppable = true;
			isSwappable = true;
			isDestroyable = true;
			// Colored gems call SetTileColor without canBeNONE, so a NONE argument becomes RED.
			SetTileColor(gcolor);
			break;
		case TileData.TileType.TIME_GEM:
			isColored = true;
			isDroppable = true;
			isSwappable = true;
			isDestroyable = true;
			SetTileColor(gcolor);
			break;
		case TileData.TileType.LIGHTNING_GEM_HORIZONTAL:
			isColored = true;
			isDroppable = true;
			isSwappable = true;
			isDestroyable = true;
			isSpecialActivable = true;
			SetTileColor(gcolor);
			break;
		case TileData.TileType.LIGHTNING_GEM_VERTICAL:
			isColored = true;
			isDroppable = true;
			isSwappable = true;
			isDestroyable = true;
			isSpecialActivable = true;
			SetTileColor(gcolor);
			break;
		case TileData.TileType.BOMB_GEM:
			isColored = true;
			isDroppable = true;
			isSwappable = true;
			isDestroyable = true;
			isSpecialActivable = true;
			SetTileColor(gcolor);
			break;
		case TileData.TileType.ICE_BOMB_GEM:
			isColored = true;
			isDroppable = true;
			isSwappable = true;
			isDestroyable = true;
			SetTileColor(gcolor);
			tileData.tileHealth = ghealth;
			break;
		case TileData.TileType.MAGIC_GEM:
			isDroppable = true;
			isSwappable = true;
			isDestroyable = true;
			isSpecialActivable = true;
			// Magic gems are not colored and keep NONE, so checkSameColor never matches them.
			SetTileColor(TileData.TileColor.NONE, true);
			break;
		case TileData.TileType.STONE:
			isDestroyable = true;
			isSensitive = true;
			SetTileColor(TileData.TileColor.NONE, true);
			tileData.tileHealth = ghealth;
			break;
		case TileData.TileType.MUD:
			isDestroyable = true;
			isSensitive = true;
			SetTileColor(TileData.TileColor.NONE, true);
			break;
		case TileData.TileType.MONSTER:
			isDroppable = true;
			isDestroyable = true;
			isSensitive = true;
			SetTileColor(TileData.TileColor.NONE, true);
			tileData.tileHealth = ghealth;
			break;
		case TileData.TileType.TREASURE:
			isDroppable = true;
			isSwappable = true;
			SetTileColor(gcolor, true);
			// Treasure is not destroyable, so Damage leaves this health of 1 untouched and never
			// clears it.
			tileData.tileHealth = 1;
			break;
		}
		// Redraws at the end, so callers changing data only need this one call.
		UpdateTileDisplay ();
	}

	/// <summary>
	/// NONE is replaced by RED unless canBeNONE is true, e.g. (NONE, false) gives RED and (NONE,
	/// true) gives NONE; any other color is stored as given.
	/// </summary>
	private void SetTileColor(TileData.TileColor color, bool canBeNONE = false) {
		if (color == TileData.TileColor.NONE && !canBeNONE) {
			tileData.tileColor = TileData.TileColor.RED;
		} else {
			tileData.tileColor = color;
		}
	}

	/// <summary>
	/// Stops and disables both animators, sets both sprites to index 0 of defaultGemCollection, and
	/// restores the enhancement sprite's clip, offset, rotation and scale so leftovers from earlier
	/// animations do not carry over.
	/// </summary>
	public void ResetDisplay() {
		if (mainAnimator != null) {
			mainAnimator.Stop ();
			mainAnimator.enabled = false;
		}
		if (enhancementAnimator != null) {
			enhancementAnimator.Stop ();
			enhancementAnimator.enabled = false;
		}
		mainRender.SetSprite (defaultGemCollection, 0);
		enhancementRender.SetSprite (defaultGemCollection, 0);
		enhancementRender.clipTopRight = new Vector2 (1, 1);
		enhancementRender.transform.localPosition = new Vector3 (0, 0, -0.05f);
		enhancementRender.transform.eulerAngles = Vector3.zero;
		enhancementRender.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// NOT_REAL and NO_INIT_GEM_SLOT hide both renderers; every other type lets its static class
	/// draw the tile from tileData.
	/// </summary>
	public void UpdateTileDisplay() {
		switch (tileData.tileType) {
		case TileData.TileType.NOT_REAL:
			SetTileActive (false);
			SetTileEnhanceActive (false);
			break;
		case TileData.TileType.NO_INIT_GEM_SLOT:
			SetTileActive (false);
			SetTileEnhanceActive (false);
			break;
		case TileData.TileType.NORMAL_GEM:
			NormalGem.UpdateGraphic (this);
			break;
		case TileData.TileType.TIME_GEM:
			TimeGem.UpdateGraphic (this);
			break;
		case TileData.TileType.LIGHTNING_GEM_HORIZONTAL:
			HorizontalLightningGem.UpdateGraphic (this);
			break;
		case TileData.TileType.LIGHTNING_GEM_VERTICAL:
			VerticalLightningGem.UpdateGraphic (this);
			break;
		case TileData.TileType.BOMB_GEM:
			BombGem.UpdateGraphic (this);
			break;
		case TileData.TileType.ICE_BOMB_GEM:
			IceBombGem.UpdateGraphic (this);
			break;
		case TileData.TileType.MAGIC_GEM:
			MagicGem.UpdateGraphic (this);
			break;
		case TileData.TileType.STONE:
			Stone.UpdateGraphic (this);
			break;
		case TileData.TileType.MUD:
			Mud.UpdateGraphic (this);
			break;
		case TileData.TileType.MONSTER:
			Monster.UpdateGraphic (this);
			break;
		case TileData.TileType.TREASURE:
			Treasure.UpdateGraphic (this);
			break;
		}	
	}

	// 특정 스프라이트명으로 즉석에서 배경 이미지 변경.
	// change background image using sprite name. 
	public void SetTileSprite(string name) {
		mainRender.SetSprite (name);
	}
	// 특정 스프라이트명으로 즉석에서 강화 이미지(배경 이미지 위)변경.
	// change enhancement image (above background) using sprite name.
	public void SetTileEnhancerSprite(string name) {
		enhancementRender.SetSprite (name);
	}

	/// <summary>
	/// Only the mesh renderer is toggled; the GameObject and its collider-related components stay
	/// active.
	/// </summary>
	public void SetTileActive(bool active) {
		mainMeshRenderer.enabled = active;
	}
	public void SetTileEnhanceActive(bool active) {
		enhancementMeshRenderer.enabled = active;
	}

	/// <summary>
	/// Keeps the current effect when its name equals the requested one; otherwise returns it to the
	/// pool and attaches the new effect at the tile's center. If the ObjectManager returns null,
	/// tileEffect stays null.
	/// </summary>
	public void SetTileBundleEffect(string name = "") {
		bool process = true;
		if (tileEffect != null) {
			if (!tileEffect.name.Equals(name)) {
				ObjectManager.Instance.ReturnBundleEffect (tileEffect.gameObject);
				tileEffect = null;
			} else {
				process = false;
			}
		} 
		if (process) {
			GameObject effect = ObjectManager.Instance.GetBundleEffect (name);
			if (effect != null) {
				tileEffect = effect.transform;
				effect.transform.SetParent (transform, false);
				effect.transform.localPosition = Vector3.zero;
			}
		}	
	}

	public void PlayMainAnimation(string name = "") {
		if (mainAnimator != null) {
			// Animators are disabled by ResetDisplay, so they are re-enabled before playing.
			mainAnimator.enabled = true;
			mainAnimator.Play (name);
		}
	}
	public void PlayEnhancementAnimation(string name = "") {
		if (enhancementAnimator != null) {
			enhancementAnimator.enabled = true;
			enhancementAnimator.Play (name);
		}	
	}

	// 타일이 생성될때 거치는 단계. 생성 자체 에니메이션 등 일때 추가로 작성해 주면 됩니다.
	// you can add special effect here when tile spawned, such as drop particle
	public void OnCreated() {
		// Types without a case here, such as NO_INIT_GEM_SLOT, get no creation step.
		switch (tileData.tileType) {
		case TileData.TileType.NOT_REAL:
			break;
		case TileData.TileType.NORMAL_GEM:
			NormalGem.OnCreated(this);
			break;
		case TileData.TileType.TIME_GEM:
			TimeGem.OnCreated(this);
			break;
		case TileData.TileType.LIGHTNING_GEM_HORIZONTAL:
			HorizontalLightningGem.OnCreated (this);
			break;
		case TileData.TileType.LIGHTNING_GEM_VERTICAL:
			VerticalLightningGem.OnCreated (this);
			break;
		case TileData.TileType.BOMB_GEM:
			BombGem.OnCreated (this);
			break;
		case TileData.TileType.ICE_BOMB_GEM:
			IceBombGem.OnCreated (this);
			break;
		case TileData.TileType.MAGIC_GEM:
			MagicGem.OnCreated (this);
			break;
		case TileData.TileType.STONE:
			Stone.OnCreated (this);
			break;
		case TileData.TileType.MUD:
			Mud.OnCreated (this);
			break;
		case TileData.TileType.MONSTER:
			Monster.OnCreated (this);
			break;
		case TileData.TileType.TREASURE:
			Treasure.OnCreated (this);
			break;
		}
	}
	// 타일을 변신 시킵니다.
	// transform current tile to new Tile setup
	public float TransformInto(TileData newData) {
		// The new data is stored first so the per-type TransformProcess reads it; that process
		// returns how long its animation lasts.
		tileData = newData;
		float time = 0f;
		switch (tileData.tileType) {
		case TileData.TileType.NOT_REAL:
			break;
		case TileData.TileType.NORMAL_GEM:
			time = NormalGem.TransformProcess (this);
			break;
		case TileData.TileType.TIME_GEM:
			time = TimeGem.TransformProcess (this);
			break;
		case TileData.TileType.LIGHTNING_GEM_HORIZONTAL:
			time = HorizontalLightningGem.TransformProcess (this);
			break;
		case TileData.TileType.LIGHTNING_GEM_VERTICAL:
			time = VerticalLightningGem.TransformProcess (this);
			break;
		case TileData.TileType.BOMB_GEM:
			time = BombGem.TransformProcess (this);
			break;
		case TileData.TileType.ICE_BOMB_GEM:
			time = IceBombGem.TransformProcess (this);
			break;
		case TileData.TileType.MAGIC_GEM:
			time = MagicGem.TransformProcess (this);
			break;
		case TileData.TileType.STONE:
			time = Stone.TransformProcess (this);
			break;
		case TileData.TileType.MUD:
			time = Mud.TransformProcess (this);
			break;
		case TileData.TileType.MONSTER:
			time = Monster.TransformProcess (this);
			break;
		case TileData.TileType.TREASURE:
			time = Treasure.TransformProcess (this);
			break;
		}
		// Rebuilds flags and color from the new data and redraws; the type's rules apply, so e.g.
		// a STONE target ends with color NONE whatever newData held.
		SetTileProperties (tileData.tileType, tileData.tileColor, tileData.tileHealth);
		// With time 0 the flag is never raised; otherwise it drops after the same delay the caller
		// receives as the return value.
		if (time > 0f) {
			isTransforming = true;
			LeanTween.delayedCall (gameObject, time, ()=>{
				isTransforming = false;
			});
		}
		return time;
	}

	public void OnUpgrade() {
		// NOT_REAL and NO_INIT_GEM_SLOT have no upgrade step.
		switch (tileData.tileType) {
		case TileData.TileType.NORMAL_GEM:
			NormalGem.OnUpgrade(this);
			break;
		case TileData.TileType.TIME_GEM:
			TimeGem.OnUpgrade(this);
			break;
		case TileData.TileType.LIGHTNING_GEM_HORIZONTAL:
			HorizontalLightningGem.OnUpgrade (this);
			break;
		case TileData.TileType.LIGHTNING_GEM_VERTICAL:
			VerticalLightningGem.OnUpgrade (this);
			break;
		case TileData.TileType.BOMB_GEM:
			BombGem.OnUpgrade (this);
			break;
		case TileData.TileType.ICE_BOMB_GEM:
			IceBombGem.OnUpgrade (this);
			break;
		case TileData.TileType.MAGIC_GEM:
			MagicGem.OnUpgrade (this);
			break;
		case TileData.TileType.STONE:
			Stone.OnUpgrade (this);
			break;
		case TileData.TileType.MUD:
			Mud.OnUpgrade (this);
			break;
		case TileData.TileType.MONSTER:
			Monster.OnUpgrade (this);
			break;
		case TileData.TileType.TREASURE:
			Treasure.OnUpgrade (this);
			break;
		}
	}
	// 게임 유저의 턴이 넘어갈 때 거치는 단계. 추가로 작성해주면 됩니다.
	// you can add special effect/method here when game turn is ended.
	public bool OnTurnEnded(ref float timeRef){
		// Only MONSTER, MUD and ICE_BOMB_GEM report a turn-end action and its duration; for every
		// other type timeRef is overwritten with 0 and false is returned.
		bool isDelayed = false;
		float countTime = 0f;
		if (tileData.tileType == TileData.TileType.MONSTER) {
			countTime = Monster.OnTurnEnded (this);
			isDelayed = true;
		} else if (tileData.tileType == TileData.TileType.MUD) {
			countTime = Mud.OnTurnEnded (this);
			isDelayed = true;
		} else if (tileData.tileType == TileData.TileType.ICE_BOMB_GEM) {
			countTime = IceBombGem.OnTurnEnded(this);
			isDelayed = true;
		}
		timeRef = countTime;
		return isDelayed;
	}
	// 타일에 데미지를 입힙니다.  파괴될 시 Clear() 작동. Clear 메서드는 파괴 연출 및 클리어 직 후 점수 처리까지 모든 것을 포함하고 있습니다.
	// Damage this tile. if tile is destroyed, Clear() will call. Clear() is actionwhen tile is destroyed. Score, Animation, Sound and others basically decide.
	public bool Damage() {
		// if this is gem-tile and destroyable, tile-health decreased.
		if (isDestroyable) {
			// Destroyable tiles lose one health; NORMAL_GEM and ICE_BOMB_GEM are then forced to 0
			// so one hit always clears them, e.g. a STONE at 2 drops to 1, plays smoke and stays.
			tileData.tileHealth -= 1;
		}
		// ice gem is always destroyed when it damaged.
		if (tileData.tileType == TileData.TileType.ICE_BOMB_GEM || 
			tileData.tileType == TileData.TileType.NORMAL_GEM) {
			tileData.tileHealth = 0;
		} else if (tileData.tileType == TileData.TileType.STONE) {
			AudioController.PlaySFX ("sfx_stone");
			if (tileData.tileHealth > 0) {
				ObjectManager.Instance.particleSpitter.SpitStoneSmoke (transform.position + new Vector3(0f,0f,-0.5f));	
			} else {
				ObjectManager.Instance.particleSpitter.SpitStoneBreak (transform.position + new Vector3(0f,0f,-0.5f));
			}
		} else if (tileData.tileType == TileData.TileType.MONSTER) {
			AudioController.PlaySFX ("sfx_hurt");
		}
		// Returns true only when the hit cleared the tile; a surviving tile is redrawn to show its
		// new health.
		if (tileData.tileHealth <= 0) {
			Clear ();
			return true;
		} else {
			UpdateTileDisplay ();
		}
		return false;
	}
	// 인접한 타일이 제거되었을 경우 불려지는 메서드입니다. isSensitive가 트루일 경우 더미지를 입습니다.
	// when nearby tile was cleared, this method called. if this is 'isSensitive'tile, it takes damage.
	public void OnNearbyTileCleared() {
		// SetTileProperties makes only STONE, MUD and MONSTER sensitive, so only they take splash
		// damage from neighbors.
		if (isSensitive) {
			Damage ();		
		}
	}

	// 타일을 제거합니다. 이 타일과 관련된 점수, 애니메이션, 사운드 등이 작동합니다.
	// Clear this tile, Score, Animation, Sound and others basically decide.
	public void Clear() {
		// Stops double scoring and double notification when several effects clear the same tile.
		if (isOnClearingProcess) {
			return;
		}
		// Scoring and the tile manager notice happen at once; the flag below is set after them
		// within the same call.
		GameplayController.instance.IncreasePoint (GetValue(), transform.position, true);
		grid.mapController.tileManager.OnTileCleared (this);
		float countTime = 0.3f;
		// A tile merging into a combinedTarget skips its type's clear effect and just slides onto
		// the target over 0.2 s.
		if (combinedTarget == null) {
			switch (tileData.tileType) {
			case TileData.TileType.NORMAL_GEM:
				countTime = NormalGem.OnClear (this);
				break;
			case TileData.TileType.TIME_GEM:
				countTime = TimeGem.OnClear (this);
				break;
			case TileData.TileType.LIGHTNING_GEM_HORIZONTAL:
				countTime = HorizontalLightningGem.OnClear (this);
				break;
			case TileData.TileType.LIGHTNING_GEM_VERTICAL:
				countTime = VerticalLightningGem.OnClear (this);
				break;
			case TileData.TileType.BOMB_GEM:
				countTime = BombGem.OnClear (this);
				break;
			case TileData.TileType.ICE_BOMB_GEM:
				countTime = IceBombGem.OnClear (this);
				break;
			case TileData.TileType.MAGIC_GEM:
				countTime = MagicGem.OnClear (this);
				break;
			case TileData.TileType.STONE:
				countTime = Stone.OnClear (this);
				break;
			case TileData.TileType.MUD:
				countTime = Mud.OnClear (this);
				break;
			case TileData.TileType.MONSTER:
				countTime = Monster.OnClear (this);
				break;
			case TileData.TileType.TREASURE:
				countTime = Treasure.OnClear (this);
				break;
			default:
				// Types without their own clear step shrink to zero scale over the default 0.3 s.
				LeanTween.scale (gameObject, new Vector3 (0f, 0f, 1f), countTime);
				break;
			}
		} else {
			countTime = 0.2f;
			LeanTween.move (gameObject, combinedTarget.transform.position + new Vector3 (0f, 0f, 0.01f), countTime);
		}
		isOnClearingProcess = true;
		// After the exit delay the tile is unlinked from its Grid, the controller is notified,
		// remaining tweens are cancelled and the tile goes back to the pool; grid is read into a
		// local first and nulled afterwards so the tile holds no cell reference when reused.
		LeanTween.delayedCall (gameObject, countTime, ()=> {
			isOnClearingProcess = false;
			Grid savedGrid = grid;
			if (savedGrid != null) {
				savedGrid.SetTile(null);
			}
			grid = null;
			GameplayController.instance.OnTileCleared(transform.position + new Vector3(0f, 0f, -0.1f));
			LeanTween.cancel(gameObject);
			ObjectManager.Instance.ReturnTileToPool(this);
		});
	}

	#endregion

	#region Utility methods
	// check two tiles color
	public static bool checkSameColor(Tile tile1, Tile tile2) {
		// Null, uncolored or NONE-colored tiles never match; otherwise WILDCARD matches any color,
		// e.g. WILDCARD with BLUE is true, while BLUE with RED is false.
		if (tile1 == null || tile2 == null) {
			return false;
		}
		if (tile1.isColored == false || tile2.isColored == false) {
			return false;
		}
		if (tile1.tileData.tileColor == TileData.TileColor.NONE || tile2.tileData.tileColor == TileData.TileColor.NONE) {
			return false;
		}
		if (tile1.tileData.tileColor == TileData.TileColor.WILDCARD || tile2.tileData.tileColor == TileData.TileColor.WILDCARD) {
			return true;
		}
		return (tile1.tileData.tileColor == tile2.tileData.tileColor);
	}
	// also check three tile color
	public static bool checkSameColor(Tile tile1, Tile tile2, Tile tile3) {
		// All three pairs must match, so two wildcards beside RED and BLUE still fail on the
		// RED–BLUE pair.
		return checkSameColor(tile1, tile2) && checkSameColor(tile1, tile3) && checkSameColor(tile3, tile2);
	}
	#endregion
}
