/*
 * Scrolls this object vertically by mouse or touch drag, clamped to minCam and maxCam, and lets it
 * coast after release. A press stores start values, drags set the position from the screen offset,
 * and release turns distance over time into a velocity that decays each idle frame. Nothing runs
 * while a popup shows.
 */
using UnityEngine;

public class MapLevelSelectController : MonoBehaviour {
	public float minCam;
	public float maxCam = 100f;
	public Transform cloud;
	public Collider2D touchableArea;

	public float dragging;
	
	private Vector3 MouseLastPosition;
	
	private float CamStartPosY;
	private float MouseStartPosY;
	
	private float touchStartTime;
	private float velocity;
	private bool isSwiping;
	// Use this for initialization
	void Start () {
		// At this limit the cloud sits at the top edge of the main camera's view.
		maxCam = cloud.position.y - Camera.main.orthographicSize;
	}
	
	// Update is called once per frame
	void Update () {
    if (!GameMessageManager.Instance.IsShowingPopup())
    {
			UpdateTouchInput();
    }
	}
	
	void UpdateTouchInput(){
		if(Input.GetMouseButtonDown(0)){
			Vector3 touch = Input.mousePosition;
			TouchBegan(touch);
			MouseLastPosition = touch;
		}else if(Input.GetMouseButton(0)){
			Vector3 touch = Input.mousePosition;
			if(MouseLastPosition != touch){
				TouchMoved(touch);
				MouseLastPosition = touch;
			}
		}else if(Input.GetMouseButtonUp(0)){
			Vector3 touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			TouchEnded(touch);
		}else{
			// Only the first touch in a handled phase counts; coasting runs only in frames with no
			// mouse event and no touch that began, moved, ended or was cancelled.
			for(int i = 0;i<Input.touchCount;++i){
				if (Input.GetTouch(i).phase == TouchPhase.Began){
					Vector3 touch = Input.GetTouch(i).position;
					TouchBegan(touch);
					return;
				}else if (Input.GetTouch(i).phase == TouchPhase.Moved){
					Vector3 touch = Input.GetTouch(i).position;
					TouchMoved(touch);
					return;
				}else if (Input.GetTouch(i).phase == TouchPhase.Ended){
					Vector3 touch = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
					TouchEnded(touch);
					return;
				}else if (Input.GetTouch(i).phase == TouchPhase.Canceled){
					Vector3 touch = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
					TouchCanceled(touch);
					return;
				}
			}
			
			UpdateCamMovement();
		}
	}

	void UpdateCamMovement(){
		if(isSwiping)
			return;
		// dragging acts as a decay factor; for example, velocity 1 with dragging 0.9 moves 0.9,
		// then 0.81.
		float newVelocity = velocity * dragging;
		
		float newPosition = this.transform.position.y + newVelocity;
		velocity = newVelocity;
		if(newPosition < minCam){
			newPosition = minCam;
		}else if(newPosition > maxCam){
			newPosition = maxCam;
		}
		
		this.transform.position = new Vector3(this.transform.position.x,newPosition,this.transform.position.z);
	}
	
	void TouchBegan(Vector3 touch){
		MouseStartPosY = touch.y;
		CamStartPosY = this.transform.position.y;

		isSwiping = true;
		touchStartTime = Time.time;
	}
	void TouchMoved(Vector3 touch){
		// A full screen-height drag moves 10 units against the finger; for example, 100 pixels up
		// on a 1000-pixel screen lowers y by 1.
		float newPosition = CamStartPosY - (touch.y - MouseStartPosY)/Screen.height*10;
		if(newPosition < minCam){
			newPosition = minCam;
		}else if(newPosition> maxCam){
			newPosition = maxCam;
		}

		this.transform.position = new Vector3(this.transform.position.x, newPosition,this.transform.position.z);
	}
	void TouchEnded(Vector3 touch){
		isSwiping = false;
		if(Mathf.Abs(this.transform.position.y - CamStartPosY)> 1){
			// Units per second divided by 100, capped at 1 either way; for example, 3 units in 0.5
			// s gives 0.06. Drags of 1 unit or less stop coasting.
			velocity = (this.transform.position.y - CamStartPosY)/Mathf.Abs(Time.time-touchStartTime) / 100;

			if(Mathf.Abs(velocity) > 1){
				velocity = velocity > 0? 1:-1 ;
			}
		}else {
			velocity =0f;
		}
		
	}
	void TouchCanceled(Vector3 touch){
		
	}
}
