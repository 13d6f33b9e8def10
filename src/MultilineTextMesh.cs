/*
 * Copies a multi-line inspector string into the TextMesh on enable, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MultilineTextMesh : MonoBehaviour {

	public TextMesh textMesh;

	[TextArea]
	public string text;

	void OnEnable() 
	{
		textMesh.text = text;
	}
}
