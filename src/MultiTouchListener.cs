using UnityEngine;

/// <summary>
/// Base for touch handlers. Initialize subscribes the three virtual handlers, which do nothing
/// here, to the TouchManager events. Subclasses override them and compare each touch's hit object
/// with objectWithCollider.
/// </summary>
public class MultiTouchListener : MonoBehaviour {

	public TouchManager touchManager;
	public GameObject objectWithCollider;

	/// <summary>
	/// Must be called before any touch reaches the handlers. Calling it twice subscribes twice.
	/// </summary>
	public void Initialize(){
		touchManager.touchStarted += TouchStarted;
		touchManager.touching += Touching;
		touchManager.touchEnded += TouchEnded;		
	}

    protected virtual void TouchStarted(TouchManager.CustomTouch customTouch)
	{
	}

    protected virtual void Touching(TouchManager.CustomTouch customTouch)
	{
	}

    protected virtual void TouchEnded(TouchManager.CustomTouch customTouch)
	{
	}
}
