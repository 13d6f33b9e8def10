/*
 * Places level positions by pointer: pressing or holding inside touchableArea moves the current
 * marker there and stores its local position in the database row at currentIndex. Release can
 * advance the index, adding a row when isAutoAddLevelData is set, and ReloadMarker creates missing
 * markers and highlights the current one.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapSelectHelper : MonoBehaviour {
	public LevelConfigDatabase mapPositionDatabase;
	public int currentIndex;
	public TextMesh indexDisplay;
	public bool isReceivingInput;
	public bool isAutoChooseNext;
    public bool isAutoAddLevelData;
	public Transform markerParent;
	public List<MapSelectMarker> markerList;
	public MapSelectMarker markerPrefab;
	public Collider2D touchableArea;
	
	void Start () {
		ReloadMarker();
	}

	void ReloadMarker(){
		for (int i = 0; i<mapPositionDatabase.data.Count;i++){
			// Markers are created only for new rows; markers beyond the row count are left as they
			// are.
			if(i> markerList.Count-1){
				MapSelectMarker newMarker = GameObject.Instantiate(markerPrefab) as MapSelectMarker;
				newMarker.transform.SetParent(markerParent, false);
				markerList.Add(newMarker);

				newMarker.SetLevelSelectData(mapPositionDatabase.data[i]);
			}
			markerList[i].UpdateDisplay(i==currentIndex);
		}
	}
	
	// Update is called once per frame
	void Update () {
		indexDisplay.text = currentIndex.ToString();
		
		UpdateUserInput();
	}
	
	public void UpdateUserInput(){
		if(Input.GetMouseButtonDown(0)){
			Vector3 touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			this.TouchBegan(touch);
		}else if(Input.GetMouseButton(0)){
			// Holding the button keeps repositioning the marker, so it follows the pointer.
			Vector3 touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			this.TouchBegan(touch);
		}else if(Input.GetMouseButtonUp(0)){
			Vector3 touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			this.TouchEnded(touch);
		}
	}

	public void NextIndex(){
		currentIndex ++;
		// Without auto-add the index stays on the last row.
		if(currentIndex >= mapPositionDatabase.data.Count){
			if(isAutoAddLevelData){
				LevelSelectData data = new LevelSelectData();
				// New rows get the ID one above their index, for example index 5 gets 6, and a
				// zero position.
				data.levelID = currentIndex+1;
				
				mapPositionDatabase.data.Add(data);
			}else{
				currentIndex--;
			}
		}
		ReloadMarker();
	}
	public void PrevIndex(){
		currentIndex --;
		if(currentIndex <0){
			// Wraps around to the last entry.
			currentIndex = mapPositionDatabase.data.Count-1;
		}
		ReloadMarker();
	}
	public void TouchBegan(Vector3 touch){
		// OverlapPoint returns a single collider, so the press counts only when that collider is
		// touchableArea.
		if(touchableArea== Physics2D.OverlapPoint(touch) && isReceivingInput){	
			// Moved in world space, then stored as a local position, which UpdateDisplay
			// reapplies.
			markerList[currentIndex].transform.position = new Vector3(touch.x, touch.y, markerParent.position.z);
			// update data
			mapPositionDatabase.data[currentIndex].position = markerList[currentIndex].transform.localPosition;
			markerList[currentIndex].UpdateDisplay(true);
		}
	}
	public void TouchEnded(Vector3 touch){
		if(touchableArea== Physics2D.OverlapPoint(touch)  && isReceivingInput){
			if(isAutoChooseNext){
				NextIndex();
			}
		}
	}
}
