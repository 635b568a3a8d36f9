using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Casts a ray from the main camera for each screen touch on every frame, filtered by layerMask.
/// Each hit is wrapped in a CustomTouch and passed to listeners through one of three events,
/// according to the touch phase. MultiTouchListener subclasses subscribe to these events. Touches
/// that hit nothing are dropped.
/// </summary>
public class TouchManager : MonoBehaviour {

	/// <summary>
	/// Static, so setting it to false stops touch handling in every TouchManager.
	/// </summary>
	public static bool allowTouch = true;
	public LayerMask layerMask;
	List<CustomTouch> customTouches;
	
	public delegate void TouchStarted(CustomTouch customTouch);
	public event TouchStarted touchStarted;
	public delegate void Touching(CustomTouch customTouch);
	public event Touching touching;
	public delegate void TouchEnded(CustomTouch customTouch);
	public event TouchEnded touchEnded;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (allowTouch) {
			// Rebuilt on every frame. It is null when there are no touches or touch is turned off.
			customTouches = null;
			int touchCount = Input.touchCount;
			
			if (touchCount > 0) {
				customTouches = new List<CustomTouch> ();
				for (int i = 0; i < touchCount; i++) {
					Touch touch = Input.GetTouch (i);

					Ray ray = Camera.main.ScreenPointToRay (touch.position);
					RaycastHit hit;
					// Only colliders on layers in layerMask are hit, and the nearest of them is
					// the object reported.
					if (Physics.Raycast (ray, out hit, Mathf.Infinity, layerMask)) {
		
						CustomTouch t = new CustomTouch (touch, touch.position, hit.collider.gameObject);
						customTouches.Add (t);
					}
				}
			
				foreach (CustomTouch touch in customTouches) {
					// Began fires touchStarted. Moved and Stationary both fire touching, so a
					// finger held still keeps firing it. Ended and Canceled fire touchEnded.
					if (touch.touch.phase == TouchPhase.Began) {
						touchStarted (touch);
					} else if (touch.touch.phase == TouchPhase.Stationary || touch.touch.phase == TouchPhase.Moved) {
						touching (touch);
					} else if (touch.touch.phase == TouchPhase.Ended || touch.touch.phase == TouchPhase.Canceled) {
						touchEnded (touch);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Mouse version of the same dispatch. Button down, held and up map to the three events. A
	/// default Touch is passed, so only position and objectTouched carry data.
	/// </summary>
	void CheckPCInputs () {
		if(Input.GetMouseButtonDown(0)){
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, Mathf.Infinity, layerMask)) {		
				CustomTouch t = new CustomTouch (new Touch(), Input.mousePosition, hit.collider.gameObject);							
				touchStarted (t);
			}		
		} else if(Input.GetMouseButton(0)){			
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, Mathf.Infinity, layerMask)) {		
				CustomTouch t = new CustomTouch (new Touch(), Input.mousePosition, hit.collider.gameObject);								
				touching (t);
			}				
		} else if(Input.GetMouseButtonUp(0)){			
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, Mathf.Infinity, layerMask)) {		
				CustomTouch t = new CustomTouch (new Touch(), Input.mousePosition, hit.collider.gameObject);								
				touchEnded (t);
			}				
		}
	}
	
	/// <summary>
	/// What listeners get: the raw Touch, its screen position and the GameObject the raycast hit.
	/// </summary>
	public class CustomTouch{
		public Touch touch;
		public Vector3 position;
		public GameObject objectTouched;
		
		public CustomTouch(Touch touch, Vector3 position, GameObject objectTouched){
			this.touch = touch;
			this.position = position;
			this.objectTouched = objectTouched;
		}
	}
}
