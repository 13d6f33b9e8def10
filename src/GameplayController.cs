/*
 * Runs one match-3 level scene: it builds the map's tile, spawner, checker and input objects,
 * loads the level and its limits, then drives play through a set of pending-step flags. Tile
 * callbacks (OnTileCleared, OnTileFinishedMoving) and UpdateWinLose raise flags, and FixedUpdate's
 * UpdateGameFlow consumes them in order: execute, wait, drop, cascade, then a win/lose check. Once
 * the level's outcome is reached, a final-try and optional bonus pass run before
 * FinalizeGameResult records progress and shows the result popup. Input and game flow run only
 * while the started/paused/frozen/ended flags and gameInterceptorCount allow it.
 */
using UnityEngine;
using System;

#pragma warning disable CS0168

public class GameplayController : MonoBehaviour {
	/// <summary>
	/// Set in Awake; the static scene helpers do nothing and return 0 while it is null.
	/// </summary>
	public static GameplayController	instance;	//singletone, easy to access

	public MapController				mapController;
	public TouchInputHandler			touchInputHandler;
	public ObjectiveManager				objectiveManager;
	public HUDController				hudController;

	public enum PointType { MATCH_2, MATCH_3, MATCH_4, CROSS_2 }
	public enum GemSpawnerType {
		GRAVITY,
	}
	/// <summary>
	/// CreateProcessingComponents handles only the GRAVITY case, so any other value leaves the
	/// map's tileSpawner unassigned by this class.
	/// </summary>
	public GemSpawnerType tileSpawnerType;

	public enum MapCheckerType {
		MATCH3_4DIR,
	}
	public MapCheckerType mapCheckerType;

	/// <summary>
	/// These gate both Update (input) and FixedUpdate (game flow); all must allow play and
	/// gameInterceptorCount must be 0.
	/// </summary>
	public bool				isGameStarted;
	public bool				isGamePaused;
	public bool				isGameFreezed;
	public bool				isGameEnded;
	public bool				isReceivingInput;

	/// <summary>
	/// Pending processing steps, each cleared by UpdateGameFlow when it runs that step.
	/// </summary>
	public bool				dropFlag;
	public bool				dropDiagonalFlag;
	public bool				cascadeFlag;
	public bool				executeFlag;

	/// <summary>
	/// finalTryFlag marks that the outcome is reached and the end sequence is running; bonusingFlag
	/// marks the bonus spawn; either one stops the timer and UpdateWinLose.
	/// </summary>
	public bool				finalTryFlag;
	public bool				bonusingFlag;

	/// <summary>
	/// Any nonzero value halts game flow and input; this class only resets it to 0.
	/// </summary>
	public int				gameInterceptorCount;

	/// <summary>
	/// Seconds to wait before the next drop or cascade; a negative value means no wait.
	/// </summary>
	public float			executionDelay;

	/// <summary>
	/// Idle countdown before a hint is shown; reset each time a move is executed.
	/// </summary>
	public float			helpDelay;

	void Awake () {
		instance = this;
	}

	// Use this for initialization
	void Start () {
		AudioController.PlayBGM("bgm_game");
		AdManager.ShowBanner();

		isGameStarted = false;
		isGamePaused = false;
		isGameFreezed = false;
		isGameEnded = false;
		isReceivingInput = true;

		dropFlag = false;
		dropDiagonalFlag = false;
		cascadeFlag = false;
		executeFlag = false;

		finalTryFlag = false;
		bonusingFlag = false;

		gameInterceptorCount = 0;

		executionDelay = -1;

		helpDelay = GameConsts.TIME_DELAY_BEFORE_SHOWING_HELP;

		// The processing objects are attached to mapController before the map is loaded and the
		// HUD initialised.
		CreateProcessingComponents();
		InitializeGame();
		ShowPreGameMessage();

		AdManager.LogScreen("Game Scene " + GameManager.Instance.World + "-" + GameManager.Instance.Level);
	}

	void CreateProcessingComponents() {
		//tileManager
		mapController.tileManager = new TileManagerMatch3();

		//tileSpawner
		switch(tileSpawnerType) {
			case GemSpawnerType.GRAVITY:{
				mapController.tileSpawner = new TileSpawnerGravity(mapController);
				break;
			}	
		}

		//mapConditionChecker
		switch(mapCheckerType) {
			case MapCheckerType.MATCH3_4DIR:{
				mapController.mapConditionChecker = new MapConditionCheckerMatch3(mapController);
				break;
			}
		}

		mapController.gameInputProcessor = new InputProcessorMatch3(mapController);
		mapController.gameInputControl = new InputControlMatch3(mapController);
		// Touches go to the same control object stored on mapController.
		touchInputHandler.inputReceiver = mapController.gameInputControl;
	}

	void InitializeGame() {
		GameManager.Instance.ResetStatus();
		GameManager.Instance.LoadLevelInfomation();

		mapController.LoadMap(GameManager.Instance.GameMode, GameManager.Instance.World, GameManager.Instance.Level);

		float scoreFull = 0;

		// Limit type 0 means a time limit, anything else a move limit; star thresholds are
		// 10/60/90 percent of scoreFull, e.g. 20 moves gives 2000 and thresholds 200, 1200 and
		// 1800.
		if(mapController.mapData.GetLimitType() == 0) {
			GameManager.Instance.TimeRemain = mapController.mapData.GetLimitCount();
			scoreFull = GameManager.Instance.TimeRemain * 15;
		} else {
			GameManager.Instance.MoveRemain = mapController.mapData.GetLimitCount();
			scoreFull = GameManager.Instance.MoveRemain * 100;
		}
		GameManager.Instance.StarRequire[0] = (int) (scoreFull * 10 / 100);
		GameManager.Instance.StarRequire[1] = (int) (scoreFull * 60 / 100);
		GameManager.Instance.StarRequire[2] = (int) (scoreFull * 90 / 100);

		InitObjectives();

		GameManager.Instance.LimitType = mapController.mapData.GetLimitType();

		// Capped at 5, so earlier failures add at most 25 seconds or 5 moves.
		int failedCount = MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "failed_count", 0);
		if(failedCount > 5) {
			failedCount = 5;
		}
		Debug.Log("shit " + mapController.mapData.GetLimitCount());

		// In time mode the map's time is replaced with 240 plus 5 per failure (3 failures give
		// 255), while the star thresholds above still use the map's own count.
		if(GameManager.Instance.LimitType == 0) {
			GameManager.Instance.TimeRemain = 240;
			GameManager.Instance.TimeRemain += failedCount * 5;
		} else {
			GameManager.Instance.MoveRemain = mapController.mapData.GetLimitCount();
			GameManager.Instance.MoveRemain += failedCount * 1;
		}

		hudController.InitHUD();
	}

	void ShowPreGameMessage() {
		// Mode 0 shows the goals popup first; any other mode starts play at once.
		if(GameManager.Instance.GameMode == 0) {
			GameMessageManager.Instance.ShowPopup(GameMessageManager.Instance.popupGoals);
			GameMessageManager.Instance.popupGoals.RefreshInfo();
		} else if(GameManager.Instance.GameMode != 0) {
			StartGame();
		}
	}

	/// <summary>
	/// Starts the level, slides the board in after 0.5 s, and sets isGameStarted only after the
	/// slide, which is what unlocks input and game flow.
	/// </summary>
	public void StartGame() {
		mapController.InitiateLevel();
		LeanTween.delayedCall(0.5f, () => {
			float inDelay = ShowGameScene();
			LeanTween.delayedCall(inDelay, () => {
				ShowTutorial();
				isGameStarted = true;
			});
		});
	}

	public void ShowTutorial() {
		TutorialData tutorialData = GameMessageManager.Instance.popupTutorial.tutorialDatabase.GetTutorialData();
		if(tutorialData != null) {
			GameMessageManager.Instance.ShowPopup(GameMessageManager.Instance.popupTutorial);
			GameMessageManager.Instance.popupTutorial.ShowTutorial(tutorialData);
		}
	}

	void InitObjectives() {
		for(int i = 0; i < mapController.mapData.ObjectiveList.Count; i++) {
			objectiveManager.AddObjective(mapController.mapData.ObjectiveList[i], mapController);
		}
	}

	#region GameFlow
	void FixedUpdate () {
		// Game flow also waits while any popup is open; the HUD updates every tick regardless.
		if(isGameStarted && !isGamePaused && !isGameFreezed && !isGameEnded && gameInterceptorCount == 0) {
			if(!GameMessageManager.Instance.IsShowingPopup()) {
				UpdateGameFlow();
			}
		}

		hudController.UpdateHUD();
	}

	void Update () {
		if(isGameStarted && !isGamePaused && !isGameFreezed && !isGameEnded && gameInterceptorCount == 0 && isReceivingInput) {
			touchInputHandler.UpdateUserInput();
		}

		// An open popup gets the back key first; only if it does not handle it is the game paused
		// and the pause popup shown.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(GameMessageManager.Instance.BackKeyHandler()) {
				return;
			}
			Pause(true);
			GameMessageManager.Instance.ShowPopup(GameMessageManager.Instance.popupPause, false);
	    }


	}

	/// <summary>
	/// Returns the objective manager's result and, once every objective is done, notifies
	/// mapController.
	/// </summary>
	public bool UpdateObjectives(bool fakeSwap = false) {
		bool result = objectiveManager.UpdateObjectives(fakeSwap);
		if(objectiveManager.IsFinishedAllObjective()) {
			mapController.OnObjectiveFinish();
		}
		return result;
	}

	/// <summary>
	/// Queues a straight drop unless some drop is already pending, starting a processing phase if
	/// none is running.
	/// </summary>
	public void OnTileCleared(Vector3 position = default(Vector3)) {
		if(!mapController.isProcessing) {
			mapController.StartProcessingPhase(false);
		}

		if(!dropFlag && !dropDiagonalFlag) {
			dropFlag = true;
		}
		mapController.OnMatch(1);
	}

	/// <summary>
	/// Ignored before the game starts; queues a diagonal drop unless a drop is pending.
	/// </summary>
	public void OnTileFinishedMoving() {
		if(!isGameStarted) return; 

		if(!dropFlag && !dropDiagonalFlag) {
			dropDiagonalFlag = true;
		}
		if(!mapController.isProcessing) {
			mapController.StartProcessingPhase(false);
		}
	}

	void UpdateWinLose() {
		if(finalTryFlag || bonusingFlag) return;

		// On reaching the outcome, input and hints are turned off, gem colours are raised to 6,
		// and a cascade pass is forced; UpdateCascade then carries the end sequence.
		if(mapController.isObjectiveFinished || IsRanOutOfResource()) {
			isReceivingInput = false;
			mapController.HideHelp();
			mapController.HideGridSelector();
			finalTryFlag = true;

			mapController.tileManager.SetMaxGemColor(6);

			// LastTry runs only when sweeping a special gem returns true.
			if(mapController.SweepSpecialGem()) {
				mapController.LastTry();
			}
			mapController.StartProcessingPhase(false);

			executeFlag = true;
			cascadeFlag = true;
			return;
		}
	}

	public void FinalizeGameResult() {
		isGameEnded = true;

		if(mapController.isObjectiveFinished) {
			LeanTween.delayedCall(mapController.EndMessage(true), () => {
				// Win bonus counts whole remaining seconds at 30 points each, e.g. 12.7 s adds
				// 360; remaining moves add nothing here.
				GameManager.Instance.Point += ((int)GameManager.Instance.TimeRemain) * 30;

				MadLevelManager.MadLevelProfile.SetCompleted(MadLevelManager.MadLevel.currentLevelName, true);
				if(MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "HiScore") < GameManager.Instance.Point) {
					MadLevelManager.MadLevelProfile.SetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "HiScore", GameManager.Instance.Point);
				}
				MadLevelManager.MadLevelProfile.SetLocked(MadLevelManager.MadLevel.GetNextLevelName(MadLevelManager.MadLevel.Type.Level), false);

				int point = GameManager.Instance.Point;
				for(int i = 0; i < 3; ++i) {
					// A star needs the score to be strictly above its threshold.
					if(point > GameManager.Instance.GetStarRequire(i)) {
						MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, "star_" + (i + 1), true);
					}
				}

				AdManager.ShowInterstitial();
				LeanTween.delayedCall(0.2f, () => {
					AdManager.HideBanner();
					AudioController.PlaySFX("sfx_pass");
					GameMessageManager.Instance.ShowPopup(GameMessageManager.Instance.popupComplete);
					GameMessageManager.Instance.popupComplete.RefreshInfo();
				});
			});
		} else {
			AudioController.PlaySFX("sfx_fail");
			// Fail path: after 3 s each tile flies off after a random 0–2 s delay to a random x in
			// [-8, 8] at y -10, and 3 s later the failure is counted.
			LeanTween.delayedCall(3f, () => {
				for(int i = 0; i < mapController.GridList.Count; ++i) {
					Grid grid = mapController.GridList[i];
					Tile tile = grid.GetTile();

					LeanTween.delayedCall(UnityEngine.Random.Range(0f, 2f), () => {
						if(tile != null) {
							Vector3 target = new Vector3(UnityEngine.Random.Range(-8f, 8f), -10, tile.transform.position.z);
							// LeanTween splines treat the first and last points as control points,
							// so each end point is repeated.
							Vector3[] spline = new  Vector3[] { 
								tile.transform.position,
								tile.transform.position,
								new Vector3((tile.transform.position.x + target.x) / 2, tile.transform.position.y + 1, tile.transform.position.z ),
								target,
								target
							};
							LeanTween.moveSpline(tile.gameObject, spline, 1f);
						}
					});
				}

				LeanTween.delayedCall(3f, () => {
					int failedCount = MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "failed_count");
					MadLevelManager.MadLevelProfile.SetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "failed_count", failedCount + 1);
					
					LeanTween.delayedCall(mapController.EndMessage(false), () => {
						AdManager.ShowInterstitial();
						LeanTween.delayedCall(0.2f, () => {
							AdManager.HideBanner();

							// Mode 0 levels get the challenge failure popup, all others the arcade
							// one.
							if(mapController.mapData.GetGameMode() == 0) {
								GameMessageManager.Instance.ShowPopup(GameMessageManager.Instance.popupFailedChallenge);
								GameMessageManager.Instance.popupFailedChallenge.RefreshInfo();

							} else {
								GameMessageManager.Instance.ShowPopup(GameMessageManager.Instance.popupFailedArcade);
							}
						});
					});
				});
			});
		}
	}

	/// <summary>
	/// Each check at 5 or fewer remaining also triggers the warning, with false for time and true
	/// for moves.
	/// </summary>
	bool IsRanOutOfResource() {
		if(GameManager.Instance.GetLimitType() == 0) {
			if(GameManager.Instance.TimeRemain <= 5f) {
				mapController.Warning(false);
			}
			return GameManager.Instance.TimeRemain <= 0;
		} 

		if(GameManager.Instance.MoveRemain <= 5) {
			mapController.Warning(true);
		}
		return GameManager.Instance.MoveRemain <= 0;
	}

	/// <summary>
	/// Same conditions that allow touch input in Update.
	/// </summary>
	public bool IsStablized() {
		if(isGameStarted && !isGamePaused && !isGameFreezed && !isGameEnded && gameInterceptorCount == 0 && isReceivingInput) {
			return true;
		}

		return false;
	}

	void UpdateGameFlow() {
		// The clock runs and win/lose is checked every tick only in time mode; in move mode the
		// check happens once a cascade settles.
		if(GameManager.Instance.GetLimitType() == 0 && !finalTryFlag && !bonusingFlag) {
			if(GameManager.Instance.TimeRemain > 0) {
				GameManager.Instance.TimeRemain -= Time.deltaTime;
			}
			UpdateWinLose();
		}

		// While the board is idle, only the hint countdown runs.
		if(!mapController.isProcessing) {
			if(helpDelay > 0) {
				helpDelay -= Time.deltaTime;
				if(helpDelay <= 0) {
					mapController.ShowHelp();
				}
			}
			return;
		}

		// A new move was executed: reset the hint timer, wait at least 0.3 s, then queue a drop
		// and refresh objectives.
		if(executeFlag) {
			mapController.HideHelp();
			helpDelay = GameConsts.TIME_DELAY_BEFORE_SHOWING_HELP;

			executeFlag = false;
			SetExecutionDelay(0.3f);
			dropFlag = true;
			UpdateObjectives();
		}

		if(executionDelay >= 0) {
			executionDelay -= Time.deltaTime;
			return;
		}

		//drop
		bool dropResult = UpdateDrop();
		// A drop that takes time ends this tick; cascading also waits until mapController has no
		// grids being processed.
		if(dropResult) return;

		//cascade listed tiles
		if(mapController.processingGrids.Count > 0) return;

		//cascade
		UpdateCascade();
	}

	/// <summary>
	/// Straight drop runs first; a timed diagonal drop queues another straight drop for after its
	/// delay, and any drop with no movement queues a cascade.
	/// </summary>
	bool UpdateDrop() {
		if(dropFlag) {
			dropFlag = false;
			float delay = mapController.Drop();
			if(delay > 0) {
				SetExecutionDelay(delay);
				return true;
			} else {
				cascadeFlag = true;
			}
		}

		if(dropDiagonalFlag) {
			dropDiagonalFlag = false;
			float delay = mapController.DropDiagonal();
			if(delay > 0) {
				SetExecutionDelay(delay);
				dropFlag = true;
				return true;
			} else {
				cascadeFlag = true;
			}
		}
		return false;

	}

	void UpdateCascade() {
		if(cascadeFlag) {
			cascadeFlag = false;

			bool updObjectiveResult = UpdateObjectives();
			//cascade
			bool result = updObjectiveResult || mapController.Cascade();//cascades grid list
			if(result) {
				dropFlag = true;
				SetExecutionDelay(0.3f);
			} else {
				// In the end sequence special gems are swept until none remain, mode 0 gets one
				// bonus spawn, and only then is the result finalised.
				if(finalTryFlag || bonusingFlag) {
					bool shouldContinue = mapController.SweepSpecialGem();
					if(shouldContinue) {
						cascadeFlag = true;
					} else if(!bonusingFlag && mapController.mapData.GetGameMode() == 0) {
						bonusingFlag = true;
						mapController.BonusSpawn();
						cascadeFlag = true;
					} else {
						MyDebug.Log("finalize");
						FinalizeGameResult();
					}
				} else {
					// Normal play: the phase ends here and win/lose is checked.
					mapController.FinishProcessingPhase();
					UpdateWinLose();
				}
			}
		}
	}

	/// <summary>
	/// Only lengthens the wait: with 0.5 s pending, a request for 0.3 s leaves 0.5 s.
	/// </summary>
	public void SetExecutionDelay(float time) {
		if(executionDelay < time) {
			executionDelay = time;
		}
	}
	#endregion

	public void IncreasePoint(int pointSeed, Vector3 position, bool showPointBubble = false) {
		// Each point seed is scaled by the multiplier constant.
		GameManager.Instance.Point += pointSeed * GameConsts.MULTIPLIER_POINT;
		if(showPointBubble) {
		}
	}

	public void Freeze(bool freezing) {
		this.isGameFreezed = freezing;
	}

	public void Pause(bool pausing) {
		this.isGamePaused = pausing;
	}

	//static methods
	public static float HideGameScene() {
		float delay = 0;

		if(instance != null) {
			instance.mapController.HideGridSelector();
			instance.mapController.HideHelp();
			LeanTween.move(instance.mapController.gameObject, new Vector2(-16, instance.mapController.transform.position.y), GameConsts.TIME_GAMEPLAY_SHOWUP).setEase(LeanTweenType.easeInBack);
			instance.hudController.HideHUD();
			delay += GameConsts.TIME_GAMEPLAY_SHOWUP;
		}
		
		return delay;
	}

	/// <summary>
	/// Slides the board back to x 0 and shows the HUD, returning the slide time that StartGame
	/// waits on.
	/// </summary>
	public static float ShowGameScene() {
		float delay = 0;

		if(instance != null) {
			LeanTween.move(instance.mapController.gameObject, new Vector2(0, instance.mapController.transform.position.y), GameConsts.TIME_GAMEPLAY_SHOWUP).setEase(LeanTweenType.easeOutBack);
			instance.hudController.ShowHUD();
			delay += GameConsts.TIME_GAMEPLAY_SHOWUP;
		}
		
		return delay;
	}
}
