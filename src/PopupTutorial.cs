/*
 * Runs one tutorial step over gameplay. ShowTutorial sets the step's image, raises the listed
 * grids to z -7.1, turns off touches on the disable list and may start a swap hint on the map.
 * Every grid it changes goes into modifiedGrids so HideTutorial can restore it. OnMessage closes
 * the step when a touchbegin or swap message matches its finish trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupTutorial : MonoBehaviour, IPopupController
{
	/// <summary>
	/// Set by ShowTutorial; decides which message ends the step.
	/// </summary>
	TutorialData.FinishTriggerType finishTrigger;
	MapController mapController;

	//NOT from Prefab popup
	public List<Grid> modifiedGrids;

	//references in prefab
	public TutorialDatabase tutorialDatabase;
	public tk2dSprite tutorialImage;
	public GameObject otherObjects;

	public void ShowTutorial(TutorialData tutorialData)
	{
		finishTrigger = tutorialData.finishTriggerType;
		if(!string.IsNullOrEmpty(tutorialData.imageName))
		{
			tutorialImage.SetSprite(tutorialData.imageName);
			tutorialImage.transform.localPosition = new Vector3(tutorialData.imagePosition.x, tutorialData.imagePosition.y, tutorialImage.transform.localPosition.z);
			tutorialImage.gameObject.SetActive(true);
		}
		else
		{
			tutorialImage.gameObject.SetActive(false);
		}
		mapController = GameplayController.instance.mapController;
		modifiedGrids.Clear();
		//grid to be shown based on level data
		for(int i = 0; i < tutorialData.showGridData.Count; i++)
		{
			// Coordinates are truncated to int, so (2.9, 1) looks up grid (2, 1).
			Vector2 gridData = tutorialData.showGridData[i];
			Grid grid = mapController.GetGridAtXY((int)gridData.x, (int)gridData.y);
			grid.transform.localPosition = new Vector3(grid.transform.localPosition.x, grid.transform.localPosition.y, -7.1f);
			modifiedGrids.Add (grid);
		}
		//grid to be disabled based on level data
		for(int i = 0; i < tutorialData.disableGridData.Count; i++)
		{
			Vector2 gridData = tutorialData.disableGridData[i];
			Grid grid = mapController.GetGridAtXY((int)gridData.x, (int)gridData.y);
			grid.transform.localPosition = new Vector3(grid.transform.localPosition.x, grid.transform.localPosition.y, -7.1f);
			// Disabled grids stay at the raised depth but stop receiving touches until
			// HideTutorial.
			grid.GetComponent<Collider2D>().enabled = false;
			modifiedGrids.Add (grid);
		}

		//show additional guide for swapping
		if(tutorialData.finishTriggerType == TutorialData.FinishTriggerType.SWAP && tutorialData.showGridData.Count >= 2)
		{
			// The hint uses the first two shown grids as the pair to swap.
			Vector2 gridData1 = tutorialData.showGridData[0];
			Vector2 gridData2 = tutorialData.showGridData[1];
			Grid grid1 = mapController.GetGridAtXY((int)gridData1.x, (int)gridData1.y);
			Grid grid2 = mapController.GetGridAtXY((int)gridData2.x, (int)gridData2.y);
			mapController.SetHelpGrid(grid1, grid2);
			mapController.ShowHelp();
		}
		//other objects from prefab
		if(tutorialData.objectsPrefab != null)
		{
			// The instance is placed at the image's origin and destroyed by HideTutorial.
			otherObjects = Instantiate(tutorialData.objectsPrefab);
			otherObjects.transform.SetParent(tutorialImage.transform, false);
			otherObjects.transform.localPosition = Vector3.zero;
		}
	}

	public void HideTutorial()
	{
		mapController = null;
		//revert back grid data
		for(int i = 0; i < modifiedGrids.Count; i++)
		{
			Grid mod = modifiedGrids[i];
			// Every modified grid returns to z -0.1 with its collider on, whether it came from the
			// show list or the disable list.
			mod.transform.localPosition = new Vector3(mod.transform.localPosition.x, mod.transform.localPosition.y, -0.1f);
			mod.GetComponent<Collider2D>().enabled = true;
		}
		modifiedGrids.Clear();

		GameMessageManager.Instance.HideTopPopup();
		Object.Destroy(otherObjects);
	}
	
	public float OnShow ()
	{	
		gameObject.SetActive(true);
		GameMessageManager.Instance.blackScreen.SetActive(false);
		return 0;
	}
	
	public float OnHide ()
	{
		gameObject.SetActive(false);
		return 0;
	}
	
	public bool OnBack ()
	{
		return false;
	}
	
	public void OnMessage (string message, string data)
	{		
		if(string.IsNullOrEmpty(message)) return;

		switch(message)
		{
			case "touchbegin":
				if(finishTrigger == TutorialData.FinishTriggerType.TAP)
				{
					HideTutorial();
				}
				break;
			case "swap":
				if(finishTrigger ==  TutorialData.FinishTriggerType.SWAP)
				{
					HideTutorial();
				}
				break;
			default:
				break;
		}
	}
}
/// <summary>
/// Inspector-editable record of one tutorial step, matched by world and level in TutorialDatabase;
/// grid lists hold x,y pairs that are truncated to ints when looked up.
/// </summary>
[System.Serializable]
public class TutorialData
{
	public enum FinishTriggerType{
		TAP,
		SWAP
	}
	public int world;
	public int level;

	public FinishTriggerType finishTriggerType;

	public string imageName;
	public Vector3 imagePosition;

	public GameObject objectsPrefab;

	public List<Vector2> showGridData;
	public List<Vector2> disableGridData;

}
