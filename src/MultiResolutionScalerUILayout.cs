/*
 * Widens a tk2d UI layout once on Awake when the screen is wider than the base aspect ratio.
 */
using UnityEngine;

public class MultiResolutionScalerUILayout : MonoBehaviour {

	public float BASE_WIDTH = 480;
	public float BASE_HEIGHT = 800;

	public float minimumScale = 1;

	tk2dUILayout m_layout;

	float baseWidth;
	float percentScale;

	void Awake () {
	
		m_layout = GetComponent<tk2dUILayout>();

		setScale();
	}

	void setScale()
	{
		// Base 480x800 on a 1080x1920 screen gives a width of 0.6 × 1920 = 1152 and a scale of
		// 0.9375, so nothing changes; a 1200-wide screen gives about 1.04.
		baseWidth = (BASE_WIDTH / BASE_HEIGHT) * Screen.height;
		percentScale = Screen.width / baseWidth;
		if(percentScale < minimumScale){
			return;
		}
		
		Vector3 bmax = m_layout.bMax;
		Vector3 bmin = m_layout.bMin;
		
		float xmin = (bmin.x * percentScale) - bmin.x;
		float xmax = (bmax.x * percentScale) - bmax.x;
		
		// Reshape takes offsets, so each edge moves by its bound times (scale - 1).
		m_layout.Reshape(new Vector3(xmin, 0 , 0), new Vector3(xmax , 0 , 0), true);	
		
	}
	
}
