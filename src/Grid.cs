/*
 * Runs one cell of a tile-matching board as a Unity component. It stores the cell's GridData (base
 * type, passive mod, mod and their counters), works out the gameplay flags from it, and shows or
 * hides the three tk2d sprite layers to match. Every public setter writes GridData and then calls
 * ResetGridProps, which reapplies the base type, then the passive mod, then the mod, so the mod's
 * flags win. Damage and the clear callbacks count frost, lock and backplane layers down and remove
 * a layer at zero. MoveTileToCenter tweens the held Tile home and keeps this cell in the
 * MapController's processingGrids until the tween lands.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Grid : MonoBehaviour {
	/// <summary>
	/// Values follow a numeric-keypad layout (1 bottom-left, 5 center, 9 top-right), so opposite
	/// directions sum to 10, and each value is also an index into ConnectedList.
	/// </summary>
	public enum Direction { UNKNOWN = 0, BOTTOM_LEFT=1, BOTTOM=2, BOTTOM_RIGHT=3, LEFT=4, CENTER=5, RIGHT=6, TOP_LEFT=7, TOP=8, TOP_RIGHT=9 }
	/// <summary>
	/// Counts every Direction value including UNKNOWN, so ConnectedList needs at least ten entries
	/// for indexing by direction to work.
	/// </summary>
	public static int DIR_NUM = 10;

	/// <summary>
	/// Indexes GridColorPallet, so it must be 0 to 4 or NORMAL_GRID setup throws.
	/// </summary>
	public int colorPalletID;

	// Objects
	public MapController        mapController;
	public tk2dSprite			mainRender;
	public tk2dSprite			modRender;
	public tk2dSprite			passiveModRender;
	public UnityEngine.MeshRenderer     mainMeshRenderer;
	public UnityEngine.MeshRenderer     modMeshRenderer;
	public UnityEngine.MeshRenderer     passiveModMeshRenderer;

	/// <summary>
	/// Board coordinates; SetGridTypeProperties also uses them to pick the checkerboard sprite.
	/// </summary>
	public int 					PositionX;
	public int 					PositionY;
	public int                  miscData = 0;

	// Grid property & tags
	public GridData             gridData;

	/// <summary>
	/// These flags are derived: ResetGridProps recomputes all six from gridData, so a direct write
	/// lasts only until the next setter or damage step.
	/// </summary>
	public bool 				isGemContainer = false;
	public bool 				isBlockGemMove = false;
	public bool 				isGemProtect = false;
	public bool 				isHoldGemInside = false;
	public bool 				isGemMatchEnabled = false;
	public bool 				isInsideGemSwappable = false;
	/// <summary>
	/// Set true by OnTileCleared and false in Awake; nothing in this class resets it between turns.
	/// </summary>
	public bool 				isChangedLastTurn;

	[SerializeField]
	private Tile 				tile;
	/// <summary>
	/// Indexed by (int)Direction; an entry may be null where the board has no neighbour.
	/// </summary>
	public List<Grid>			ConnectedList;
	private Color[] GridColorPallet = new Color[]{new Color(1.0f, 1.0f, 1.0f, 1.0f), new Color(1.0f, 1.0f, 1.0f, 0.75f), new Color(0.8f, 0.8f, 0.8f, 1.0f), new Color(1f,1f,1f,0f), new Color(1f,0.5f,0.5f,1f)};

	/// <summary>
	/// Renderers are cached before ResetGridProps because SetRendererActive toggles these cached
	/// MeshRenderers, not the sprites.
	/// </summary>
	void Awake() {
		mainMeshRenderer = mainRender.GetComponent<UnityEngine.MeshRenderer>();
		mainRender.gameObject.SetActive(true);
		modMeshRenderer = modRender.GetComponent<UnityEngine.MeshRenderer>();
		modRender.gameObject.SetActive(true);
		passiveModMeshRenderer = passiveModRender.GetComponent<UnityEngine.MeshRenderer>();
		passiveModRender.gameObject.SetActive(true);
		gridData = new GridData();
		ResetGridProps();
		isChangedLastTurn = false;
	}
		
	/// <summary>
	/// Order matters: the base type sets the baseline flags, the passive mod only toggles its
	/// sprite, and the mod runs last so frost or lock can override protect, match and swap flags.
	/// </summary>
	public void ResetGridProps() {
		isGemContainer = false;
		isBlockGemMove = false;
		isGemProtect = false;
		isHoldGemInside = false;
		isGemMatchEnabled = false;
		isInsideGemSwappable = false;
		modRender.transform.eulerAngles = new Vector3(0, 0, 0);

		SetGridTypeProperties();
		SetGridPassiveModProperties();
		SetGridModProperties();
	}

	/// <summary>
	/// Each setter returns this so calls can be chained, for example
	/// SetGridType(...).SetGridMod(...).
	/// </summary>
	public Grid SetGridType(GridData.GridType gtype) {
		gridData.gridType = gtype;
		ResetGridProps();
		return this;
	}

	public Grid SetGridPassiveMod(GridData.GridPassiveModType gimod, int gimoddata) {
		gridData.gridPassiveModType = gimod;
		gridData.gridPassiveModData = gimoddata;
		ResetGridProps();
		return this;
	}

	public Grid SetGridMod(GridData.GridModType gmod, int gmoddata) {
		gridData.gridModType = gmod;
		gridData.gridModData = gmoddata;
		ResetGridProps();
		return this;
	}

	private void SetGridTypeProperties() {
		switch(gridData.gridType) {
		case GridData.GridType.NORMAL_GRID:
			isGemContainer = true;
			isBlockGemMove = false;
			isGemProtect = false;
			isHoldGemInside = false;
			isGemMatchEnabled = true;
			isInsideGemSwappable = true;
			// Render base
			SetRendererActive(mainRender, true);
			// The parity of |x - y| alternates like a chessboard, e.g. (3,1) gives 2, even, so
			// BaseGrid1, while (3,2) gives 1, so BaseGrid2.
			int chessColorState = Mathf.Abs (PositionX - PositionY);
			mainRender.SetSprite(chessColorState % 2 == 0 ? "BaseGrid1" : "BaseGrid2" );
			mainRender.color = GridColorPallet[colorPalletID];

			SetTileActive (true);
			break;
		// Hides every layer and the tile; the passive mod and mod steps return early on this type,
		// so they cannot show their layers again.
		case GridData.GridType.NULL_GRID:
			isGemContainer = false;
			isBlockGemMove = false;
			isGemProtect = false;
			isHoldGemInside = false;
			isGemMatchEnabled = false;
			isInsideGemSwappable = false;
			SetRendererActive(mainRender, false);
			SetRendererActive(modRender, false);
			SetRendererActive(passiveModRender, false);
			SetTileActive (false);
			break;
		}
	}

	private void SetGridPassiveModProperties() {
		if(gridData.gridType == GridData.GridType.NULL_GRID) return;

		switch(gridData.gridPassiveModType) {
		case GridData.GridPassiveModType.BACKPLANE_GRID:
			// The sprite name carries the remaining count, e.g. data 2 gives "Backplane2", so one
			// sprite per count must exist.
			SetPassiveModGraphics ("Backplane" + gridData.gridPassiveModData);
			SetRendererActive(passiveModRender, true);
			break;
		case GridData.GridPassiveModType.PORTAL_GRID:
			SetPassiveModGraphics ("Delete");
			
			SetRendererActive(passiveModRender, true);
			break;
		default	: 
			SetRendererActive(passiveModRender, false); 
			break;
		}
	}

	private void SetGridModProperties() {
		if(gridData.gridType == GridData.GridType.NULL_GRID) return;

		// 보호 상태 적용
		switch(gridData.gridModType) {
		// Frost protects the gem: Damage spends the hit on this counter instead of the tile, and
		// the sprite shows the count.
		case GridData.GridModType.FROSTED_GRID:
			isGemProtect = true;
			isGemMatchEnabled = false;
			isInsideGemSwappable = false;
			SetModGraphics ("Frosted" + gridData.gridModData);
			
			SetRendererActive(modRender, true);
			break;
		// Lock keeps the gem in place but still allows matching, so the tile can be hit and the
		// lock can count down.
		case GridData.GridModType.LOCKED_GRID:
			isGemProtect = false;
			isHoldGemInside = true;
			isGemMatchEnabled = true;
			isInsideGemSwappable = false;
			SetModGraphics ("Lock" + gridData.gridModData);
			
			SetRendererActive(modRender, true);
			break;
		default	: 
			SetRendererActive(modRender, false); 
			break;
		}
	}

    /// <summary>
    /// Matches the sprite by reference to its cached MeshRenderer, so only the three layer sprites
    /// may be passed. When a MapController exists with showGrid off, the main layer stays hidden
    /// whatever isActive says.
    /// </summary>
    private void SetRendererActive(tk2dSprite render, bool isActive) {
        UnityEngine.MeshRenderer meshRenderer = null;
        if (render == mainRender)
        {
            meshRenderer = this.mainMeshRenderer;
        }
        else if (render == modRender)
        {
            meshRenderer = this.modMeshRenderer;
        }
        else if (render == passiveModRender)
        {
            meshRenderer = this.passiveModMeshRenderer;
        }
        if (this.mapController != null && !this.mapController.showGrid && render == mainRender) {
            meshRenderer.enabled = false ;
        } else {
            meshRenderer.enabled = isActive;
        }
	}

	private void SetTileActive(bool active) {
		if(tile != null) {
			tile.gameObject.SetActive(active);
		}
	}

	private void SetModGraphics(string name) {
		modRender.SetSprite(name);
	}

	private void SetPassiveModGraphics(string name) {
		passiveModRender.SetSprite(name);
	}

	/*********************
	 * Tile Related methods
	 * */
	public Tile GetTile() {
		return tile;
	}

	/// <summary>
	/// A tile is reparented under this cell and linked back through tile.grid. Passing null takes
	/// the cell out of both MapController lists, which needs mapController to be set.
	/// </summary>
	public void SetTile(Tile t) {
		this.tile = t;
		if (t != null) {
			t.transform.SetParent(this.transform);
			t.grid = this;
		} else {
			if (mapController.processingGrids.Contains(this)) {
				mapController.processingGrids.Remove(this);
			}
			if (mapController.emptyGrids.Contains(this)) {
				mapController.emptyGrids.Remove(this);
			}
		}
	}

	// ConnectedList utils
	public Grid GetGridInDir(Direction dir) {
		// Returns the raw entry, which may be a NULL_GRID cell; HasGridInDir excludes those.
		Grid resultGrid = null;
		resultGrid = ConnectedList[(int)dir];
		return resultGrid;
	}

	public bool HasGridInDir(Direction dir) {
		// Check Nullity
		if(ConnectedList [(int)dir] == null) return false;
		// Check NullGrid
		if (ConnectedList [(int)dir].gridData.gridType == (GridData.GridType.NULL_GRID)) return false;
		return true;
	}

	/// <summary>
	/// Scans indices 1 to 9 and skips UNKNOWN at 0; if the grid appears more than once, the highest
	/// direction wins, and UNKNOWN means not found.
	/// </summary>
	public Direction GetDirOfGrid(Grid grid) {
		Direction result = Direction.UNKNOWN;
		if (ConnectedList.Contains(grid)) {
			for (int i = 1; i <= (DIR_NUM - 1); i++) {
				if(ConnectedList[i] == grid) {
					result = (Direction)i;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Returns true only when frost or another protection takes the hit; a hit on the tile returns
	/// false even if the tile was destroyed. Frost with data 2 drops to 1 and smokes on the first
	/// hit, then reaches 0, loses the mod and breaks on the second.
	/// </summary>
	public bool Damage(bool isAffectNearby = true) {
		if (isGemProtect) {
			if (gridData.gridModType == GridData.GridModType.FROSTED_GRID) {
				gridData.gridModData--;
				if (gridData.gridModData <= 0) {
					SetGridMod (GridData.GridModType.NO_GRIDMOD, 0);
					ObjectManager.Instance.particleSpitter.SpitFrostedBreak (transform.position + (new Vector3 (0, 0, -0.5f)));
				} else {
					ResetGridProps ();
					ObjectManager.Instance.particleSpitter.SpitFrostedSmoke (transform.position + (new Vector3 (0, 0, -0.5f)));
				}
				AudioController.PlaySFX("sfx_ice");
			}
			return true;
		} else {
			if (tile != null) {
				bool destroyed = tile.Damage ();
				if (destroyed) {
					// A destroyed stone, mud or monster tile does not call OnTileCleared, so lock
					// and backplane counters under it stay as they are, but neighbours are still
					// affected.
					if (tile.tileData.tileType != TileData.TileType.STONE && tile.tileData.tileType != TileData.TileType.MUD && tile.tileData.tileType != TileData.TileType.MONSTER) {
						OnTileCleared ();
					}
					if (isAffectNearby) {
						AffectNearbyGrid ();
					}
				} else {
					// The tile survived, but a locked cell still loses one lock level; at count 2
					// the falling clone of the lock sprite is switched to "Lock3".
					if (gridData.gridModType == GridData.GridModType.LOCKED_GRID) {
						Debug.LogError ("lock treasure");
						GameObject clone = CommonEffects.DropClone(modRender.gameObject,Direction.BOTTOM, 2f, 1f, 1f);
						if (gridData.gridModData == 2) {
							clone.GetComponent<tk2dSprite> ().SetSprite ("Lock3");
						}

						gridData.gridModData--;
						if (gridData.gridModData <= 0) {
							SetGridMod (GridData.GridModType.NO_GRIDMOD, 0);
						} else {
							ResetGridProps ();
						}
						AudioController.PlaySFX("sfx_lock");
					}
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Null entries are skipped, but NULL_GRID neighbours are still called.
	/// </summary>
	public void AffectNearbyGrid() {
		foreach(Direction targetDir in GameConsts.DIRECTIONS_TILE_CLEAR_AFFECTING) {
			Grid g = GetGridInDir(targetDir);
			if (g != null) {
				g.OnNearByTileCleared();
			}
		}
	}

	/// <summary>
	/// Lock takes precedence: a backplane only counts down when the cell is not locked. Backplane
	/// data 1 drops no clone, reaches 0, sends a copy to the collect position and removes the
	/// passive mod.
	/// </summary>
	public void OnTileCleared() {
		isChangedLastTurn = true;
		// lock grid
		if (gridData.gridModType == GridData.GridModType.LOCKED_GRID) {
			GameObject clone = CommonEffects.DropClone(modRender.gameObject, Direction.BOTTOM, 2f, 1f, 1f);
			if (gridData.gridModData == 2) {
				clone.GetComponent<tk2dSprite> ().SetSprite ("Lock3");
			}
			gridData.gridModData--;
			if (gridData.gridModData <= 0) {
				SetGridMod (GridData.GridModType.NO_GRIDMOD, 0);
			} else {
				ResetGridProps ();
			}
			AudioController.PlaySFX("sfx_lock");
		} else if (gridData.gridPassiveModType == GridData.GridPassiveModType.BACKPLANE_GRID) {
			// The falling clone appears only while layers remain after this hit.
			if (gridData.gridPassiveModData > 1) {
				CommonEffects.DropClone(passiveModRender.gameObject, Direction.BOTTOM, 2f, 1f, 0f);
			}
			gridData.gridPassiveModData--;
			if (gridData.gridPassiveModData <= 0) {
				// The copy is made before SetGridPassiveMod hides the layer; it has no parent, so
				// setting localScale to lossyScale keeps its on-screen size.
				GameObject clone = Instantiate(passiveModRender.gameObject);
				clone.transform.position = passiveModRender.transform.position;
				clone.transform.localScale = passiveModRender.transform.lossyScale;
				mapController.MoveObjectToCollectPosition (clone, 0,0.75f, true);
				SetGridPassiveMod (GridData.GridPassiveModType.NO_PASSIVE_GRIDMOD, 0);
			} else {
				ResetGridProps ();
			}
			AudioController.PlaySFX("sfx_boxmove");
		}
	}

	/// <summary>
	/// Frost counts down the same way as in Damage; only an unfrosted cell passes the event on to
	/// its tile.
	/// </summary>
	public void OnNearByTileCleared() {
		if (gridData.gridModType == GridData.GridModType.FROSTED_GRID) {
			gridData.gridModData--;
			if (gridData.gridModData <= 0) {
				SetGridMod (GridData.GridModType.NO_GRIDMOD, 0);
				ObjectManager.Instance.particleSpitter.SpitFrostedBreak (transform.position + (new Vector3 (0, 0, -0.5f)));
			} else {
				ResetGridProps ();
				ObjectManager.Instance.particleSpitter.SpitFrostedSmoke (transform.position + (new Vector3 (0, 0, -0.5f)));
			}
			AudioController.PlaySFX("sfx_ice");
		} else {
			if (tile != null) {
				tile.OnNearbyTileCleared ();
			}
		}
	}

	/// <summary>
	/// timeRef is a running maximum across cells that is only ever raised, e.g. 0.3 becomes 0.5
	/// when the tile reports 0.5. The return value says whether the tile animated.
	/// </summary>
	public bool OnTurnEnded(ref float timeRef) {
		bool animated = false;
		float maxTime = 0f;
		// on Tile's Turn End
		if (tile != null) {
			float time = 0f;
			if (tile.OnTurnEnded (ref time)) {
				if (time > maxTime) {
					maxTime = time;
				}
				animated = true;
			}
		}

		if (maxTime > timeRef) {
			timeRef = maxTime;
		}

		return animated;
	}

	/// <summary>
	/// Returns only the delay beyond time: 0.3 for GROW, 0 otherwise. The cell stays in
	/// processingGrids until FinishMoving runs from the landing callback.
	/// </summary>
	public float MoveTileToCenter(float time=0.19f, Tile.MoveFinishType finishType = Tile.MoveFinishType.NO_ACTION) {
		Tile tile = GetTile ();
		if (tile == null) {
			return 0f;
		}
		tile.isMoving = true;
		// Cancelling the running move tween and its finishing call stops an earlier move from
		// finishing later and overriding this one.
		if(tile.moveAction != null) {
			LeanTween.cancel(tile.gameObject, tile.moveAction.id);
		}
		if(tile.moveFinishAction != null) {
			LeanTween.cancel(tile.gameObject, tile.moveFinishAction.id);
		}
		if (!mapController.processingGrids.Contains(this)) {
			mapController.processingGrids.Add (this);
		}
		float moreDelay = 0f;
		if (finishType == Tile.MoveFinishType.BOUNCE) {
			// Squashes during the fall, then stretches and settles after landing.
			LeanTween.scale (tile.gameObject, new Vector3 (0.9f, 1.1f, 1f), 0.15f);
			moreDelay = 0f;
			tile.moveAction = LeanTween.moveLocal (tile.gameObject, new Vector3 (0, 0, GameConsts.TILE_LOCAL_Z), time)
				.setOnComplete (() => {
					tile.moveAction = null;

					LeanTween.scale (tile.gameObject, new Vector3 (1.1f, 0.9f, 1f), 0.1f)
						.setOnComplete (() => {
						LeanTween.scale (tile.gameObject, new Vector3 (1f, 1f, 1f), 0.1f);
					});
					// Stored as moveAction so a new move can cancel the bounce's first leg;
					// FinishMoving runs at landing, before the bounce tweens end.
					tile.moveAction = LeanTween.moveLocal (tile.gameObject, new Vector3 (0, -0.2f, GameConsts.TILE_LOCAL_Z), 0.1f)
						.setOnComplete (() => {
							LeanTween.moveLocal (tile.gameObject, new Vector3 (0, 0.05f, GameConsts.TILE_LOCAL_Z), 0.15f)
								.setOnComplete (() => {
								LeanTween.moveLocal (tile.gameObject, new Vector3 (0, 0f, GameConsts.TILE_LOCAL_Z), 0.1f);
							});
						});

					FinishMoving ();
				});
			
		} else if (finishType == Tile.MoveFinishType.GROW) {
			// isMoving stays true 0.3 seconds past the landing; the scale is reset to one at
			// landing.
			moreDelay = 0.3f;
			tile.moveAction = LeanTween.moveLocal (tile.gameObject, new Vector3 (0, 0, GameConsts.TILE_LOCAL_Z), time)
				.setOnComplete (() => {
					tile.moveAction = null;
					tile.transform.localScale = Vector3.one;
					FinishMoving ();
				});
			
		} else if (finishType == Tile.MoveFinishType.NO_ACTION_DIAGONAL) {
			tile.moveAction =LeanTween.moveLocal (tile.gameObject, new Vector3 (0, 0, GameConsts.TILE_LOCAL_Z), time)
				.setOnComplete (() => {
				tile.moveAction = null;

				FinishMoving ();
			});
		} else {
			tile.moveAction =LeanTween.moveLocal (tile.gameObject, new Vector3 (0, 0, GameConsts.TILE_LOCAL_Z), time)
				.setOnComplete (() => {
					tile.moveAction = null;
					// A SWAP finish skips the OnTileFinishedMoving notification.
					FinishMoving (finishType == Tile.MoveFinishType.SWAP);
				});
		}

		// finish movement
		tile.moveFinishAction = LeanTween.delayedCall(tile.gameObject, time + moreDelay, () => {
			tile.isMoving = false;
		});
		return moreDelay;
	}

	private void FinishMoving(bool swapping = false) {
		if (mapController.processingGrids.Contains (this)) {
			mapController.processingGrids.Remove (this);
		}
		if (mapController.emptyGrids.Contains (this)) {
			mapController.emptyGrids.Remove (this);
		}
        if (!swapping) {
			GameplayController.instance.OnTileFinishedMoving ();
		}
	}

	/// <summary>
	/// Pauses or resumes every LeanTween tween on the tile's object; the cell must hold a tile.
	/// </summary>
	public void FreezeTileMove(bool freezing) {
		if (freezing) {
			LeanTween.pause (tile.gameObject);
		} else {
			LeanTween.resume (tile.gameObject);
		}
	}

	// util functions

	public static Direction GetOpposedDir(Direction dir) {
		// Uses the keypad layout: TOP 8 gives BOTTOM 2, LEFT 4 gives RIGHT 6, CENTER maps to
		// itself, and UNKNOWN gives 10, which is not a defined member.
		return (Direction)(DIR_NUM - (int)dir);
	}

	/// <summary>
	/// For a straight direction it returns the two diagonals on that side; for a diagonal it
	/// returns the two straight directions it lies between. CENTER and UNKNOWN give an empty list.
	/// </summary>
	public static List<Direction> GetDroppableDiagonalDirections(Direction dir) {
		List<Direction> linkedDirection = new List<Direction> ();

		switch(dir) {
		case Direction.TOP:
			linkedDirection.Add (Direction.TOP_LEFT);
			linkedDirection.Add (Direction.TOP_RIGHT);
			break;
		case Direction.BOTTOM_RIGHT:
			linkedDirection.Add (Direction.RIGHT);
			linkedDirection.Add (Direction.BOTTOM);
			break;
		case Direction.BOTTOM_LEFT:
			linkedDirection.Add (Direction.LEFT);
			linkedDirection.Add (Direction.BOTTOM);
			break;
		case Direction.BOTTOM	:
			linkedDirection.Add (Direction.BOTTOM_LEFT);
			linkedDirection.Add (Direction.BOTTOM_RIGHT);
			break;
		case Direction.TOP_RIGHT:
			linkedDirection.Add (Direction.RIGHT);
			linkedDirection.Add (Direction.TOP);
			break;
		case Direction.TOP_LEFT:
			linkedDirection.Add (Direction.LEFT);
			linkedDirection.Add (Direction.TOP);
			break;
		case Direction.LEFT:
			linkedDirection.Add (Direction.TOP_LEFT);
			linkedDirection.Add (Direction.BOTTOM_LEFT);
			break;
		case Direction.RIGHT:
			linkedDirection.Add (Direction.TOP_RIGHT);
			linkedDirection.Add (Direction.BOTTOM_RIGHT);
			break;
		}
		return linkedDirection;
	}

	/// <summary>
	/// Returns the two directions at right angles: for a straight direction the perpendicular
	/// straights, for a diagonal the perpendicular diagonals. CENTER and UNKNOWN give an empty
	/// list.
	/// </summary>
	public static List<Direction> GetAdjacentDirections(Direction dir) {
		List<Direction> result = new List<Direction> ();

		switch(dir) {
		case Direction.TOP:
			result.Add (Direction.LEFT);
			result.Add (Direction.RIGHT);
			break;
		case Direction.TOP_LEFT:
			result.Add (Direction.BOTTOM_LEFT);
			result.Add (Direction.TOP_RIGHT);
			break;
		case Direction.TOP_RIGHT:
			result.Add (Direction.TOP_LEFT);
			result.Add (Direction.BOTTOM_RIGHT);
			break;
		case Direction.BOTTOM:
			result.Add (Direction.LEFT);
			result.Add (Direction.RIGHT);
			break;
		case Direction.BOTTOM_LEFT:
			result.Add (Direction.TOP_LEFT);
			result.Add (Direction.BOTTOM_RIGHT);
			break;
		case Direction.BOTTOM_RIGHT:
			result.Add (Direction.BOTTOM_LEFT);
			result.Add (Direction.TOP_RIGHT);
			break;
		case Direction.LEFT:
			result.Add (Direction.TOP);
			result.Add (Direction.BOTTOM);
			break;
		case Direction.RIGHT:
			result.Add (Direction.TOP);
			result.Add (Direction.BOTTOM);
			break;
		}

		return result;
	}

	/// <summary>
	/// One board step with y growing upward; CENTER and UNKNOWN give a zero step.
	/// </summary>
	public static Vector2 GetMapStepWithDirection(Direction dir) {
		switch(dir) {
		case Direction.TOP: return new Vector2 (0, 1);
		case Direction.TOP_LEFT: return new Vector2 (-1, 1);
		case Direction.TOP_RIGHT: return new Vector2 (1, 1);
		case Direction.BOTTOM: return new Vector2 (0, -1);
		case Direction.BOTTOM_LEFT: return new Vector2 (-1, -1);
		case Direction.BOTTOM_RIGHT: return new Vector2 (1, -1);
		case Direction.LEFT: return new Vector2 (-1, 0);
		case Direction.RIGHT: return new Vector2 (1, 0);
		default : return new Vector2 (0,0);
		}
	}

    /// <summary>
    /// All eight moves give 1, so diagonal drops take as long as straight ones; CENTER and UNKNOWN
    /// give 0.
    /// </summary>
    public static float GetDropTimeModifierWithDirection(Direction dir)
    {
        switch (dir)
        {
            case Direction.BOTTOM:
            case Direction.LEFT:
            case Direction.RIGHT:
            case Direction.TOP:
                return 1f;
            case Direction.BOTTOM_LEFT:
            case Direction.BOTTOM_RIGHT:
            case Direction.TOP_LEFT:
            case Direction.TOP_RIGHT:
                return 1f;
            default: return 0;
        }
    }
}
