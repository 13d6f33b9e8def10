/*
 * Shows one level's ID in parentheses and moves to its stored position, tinted with the highlight
 * or normal color.
 */
using UnityEngine;

public class MapSelectMarker : MonoBehaviour {
	public Color normalColor;
	public Color highlightedColor;
	public SpriteRenderer sprite;
	public TextMesh levelID;

	private LevelSelectData data;
	public void SetLevelSelectData(LevelSelectData data){
		this.data = data;
	}
	/// <summary>
	/// Needs SetLevelSelectData first.
	/// </summary>
	public void UpdateDisplay(bool highlight=false){
		if(highlight){
			sprite.color = highlightedColor;
		}else{
			sprite.color = normalColor;
		}
		levelID.text = "("+ data.levelID.ToString() +")";
		transform.localPosition = data.position;
	}
}
