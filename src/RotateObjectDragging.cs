using UnityEngine;

/// <summary>
/// Rotates objects while a finger drags across objectWithCollider. A horizontal drag turns
/// objectToRotate about its local z and objectToRotate2 about its y. A vertical drag tilts
/// objectToRotate about x. Every angle is clamped to bounds set up in Start.
/// </summary>
public class RotateObjectDragging : MultiTouchListener
{

	public GameObject objectToRotate;
	public GameObject objectToRotate2;
	public float speedRotationModule;
	public bool xAxis;
	public bool yAxis;
	public Vector2 boundsDegreesInXAxis;
	public Vector2 boundsDegreesInYAxis;
	
	private Vector2 xBounds, yBounds;
	private Vector3 preRotationRef;
	private Vector3 currentTouchPosition;
	private Vector3 initialRotation;
	private bool rotationDisabled;
	// Use this for initialization
	void Start () {
		Initialize ();
		// Bounds are relative to the angles read at Start, taken in -180..180 like the angles they
		// clamp. Horizontal bounds are based on initial y and vertical bounds on initial x.
		initialRotation = objectToRotate.transform.eulerAngles;
		rotationDisabled = false;
		
		// Example: an initial y of 350 becomes -10. With boundsDegreesInXAxis set to (-30, 30),
		// xBounds is (-40, 20).
		xBounds.x = Math.GetAngleToPosAndNeg(initialRotation.y) + boundsDegreesInXAxis.x;
		xBounds.y = Math.GetAngleToPosAndNeg(initialRotation.y) + boundsDegreesInXAxis.y;
		
		yBounds.x = Math.GetAngleToPosAndNeg(initialRotation.x) + boundsDegreesInYAxis.x;
		yBounds.y = Math.GetAngleToPosAndNeg(initialRotation.x) + boundsDegreesInYAxis.y;
		
		// Only a starting reference. TouchStarted replaces it with the screen position of the
		// first touch.
		preRotationRef = transform.position;
	}

	/// <summary>
	/// Touches that start on other objects leave the reference alone.
	/// </summary>
	protected override void TouchStarted(TouchManager.CustomTouch customTouch)
	{
		if (customTouch.objectTouched.Equals(objectWithCollider)) {
			preRotationRef = customTouch.position;
			currentTouchPosition = preRotationRef;
		}
	}

	protected override void Touching(TouchManager.CustomTouch customTouch)
	{
		// DisableRotation stops rotation only. TouchStarted still moves the reference.
		if (!rotationDisabled) {
			// TouchManager reports the object its raycast hit. If the finger slides off the
			// collider, rotation stops until the finger is back on it.
			if (customTouch.objectTouched.Equals(objectWithCollider)) {
				currentTouchPosition = customTouch.position;								
				
				// Distance in screen pixels since the last handled event, because preRotationRef
				// is moved forward at the end.
				float differenceX = currentTouchPosition.x - preRotationRef.x;				
				float differenceY = currentTouchPosition.y - preRotationRef.y;
				float differenceZ = currentTouchPosition.z - preRotationRef.z;
				
				if (xAxis && differenceX != 0){
					float result = 0;
					
					// The sign is flipped, so dragging right (positive differenceX) gives a
					// negative turn. The turn is scaled by speed and frame time into degrees.
					result = -differenceX * speedRotationModule;
					objectToRotate.transform.Rotate (Vector3.forward * Time.deltaTime * result);
					// The second object turns about -y by the same amount, which is the opposite
					// sense about its y axis.
					objectToRotate2.transform.Rotate (Vector3.down * Time.deltaTime * result);
					
					Vector3 currentRotationFromLocalAxis = objectToRotate.transform.localEulerAngles;
					Vector3 currentRotationFromLocalAxis2 = objectToRotate2.transform.localEulerAngles;
					float currentDegree = Math.GetAngleToPosAndNeg(currentRotationFromLocalAxis.z);
					float currentDegree2 = Math.GetAngleToPosAndNeg(currentRotationFromLocalAxis2.y);
					// The z angle of the first object is clamped with the horizontal bounds, its y
					// is reset to 0 and its x tilt kept.
					currentDegree = Mathf.Clamp(currentDegree, xBounds.x, xBounds.y);
					currentRotationFromLocalAxis.z = Math.GetAngleFromPosAndNeg(currentDegree);
					currentRotationFromLocalAxis.y = 0;
					objectToRotate.transform.localEulerAngles = currentRotationFromLocalAxis;

					// The second object is clamped with the same horizontal bounds as the first.
					// Its x and z are zeroed, so it only ever turns about y.
					currentDegree2 = Mathf.Clamp(currentDegree2, xBounds.x, xBounds.y);
					currentRotationFromLocalAxis2.y = Math.GetAngleFromPosAndNeg(currentDegree2);
					currentRotationFromLocalAxis2.z = 0;
					currentRotationFromLocalAxis2.x = 0;
					objectToRotate2.transform.localEulerAngles = currentRotationFromLocalAxis2;
				}
				
				if (yAxis && differenceY != 0){
					float result = 0;
					
					result = -differenceY * speedRotationModule;			
					// Stored before Rotate and written back afterwards, so the tilt cannot change
					// the clamped horizontal turn.
					float horizontalDegree = objectToRotate.transform.localEulerAngles.z;
					objectToRotate.transform.Rotate (Vector3.left * Time.deltaTime * result);
					
					Vector3 currentRotationFromLocalAxis = objectToRotate.transform.localEulerAngles;
					float currentDegree = Math.GetAngleToPosAndNeg(currentRotationFromLocalAxis.x);
					// Example: if yBounds is (-20, 20) and the tilt reads 340 (-20 after mapping),
					// a further tilt to 335 (-25) is clamped back to -20, which is 340.
					currentDegree = Mathf.Clamp(currentDegree, yBounds.x, yBounds.y);				
					currentRotationFromLocalAxis.x = Math.GetAngleFromPosAndNeg(currentDegree);
					// Only x is taken from the tilt; y is reset to 0 and z keeps the horizontal turn.
					currentRotationFromLocalAxis.y = 0;
					currentRotationFromLocalAxis.z = horizontalDegree;
					objectToRotate.transform.localEulerAngles = currentRotationFromLocalAxis;
				}                
				// Later moves are measured from this point, so each event rotates by the change
				// since the previous one.
				preRotationRef = currentTouchPosition;
			}
		}
	}

	protected override void TouchEnded(TouchManager.CustomTouch customTouch)
	{
	}

	public void DisableRotation(){
		rotationDisabled = true;
	}

	public void EnabledRotation(){
		rotationDisabled = false;
	}
}
