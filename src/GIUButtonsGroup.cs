/*
 * Slides its group from (0,-1) up to (0,0) once the simulator is in the playing state.
 */
using UnityEngine;

[System.Serializable]
public class GIUButtonsGroup : MonoBehaviour {

    public Simulator simulator;

    private Vector2 initLocation;
    private Vector2 finalLocation;
    private float offset;
    private float speedInOut = 0.1f;
	
    public virtual void Start()
    {
        initLocation.x = 0;
        initLocation.y = -1;

        finalLocation.x = 0;
        finalLocation.y = 0;

        transform.position = initLocation;
    }

	public virtual void Update () {
        if (Simulator.state == Simulator.STATE_PLAYING)
        {
            if (initLocation != finalLocation)
            {
                // initLocation is overwritten with the blended point, so each frame starts from
                // the last position while offset grows by 0.1.
                initLocation = Math.Vector2Lerp(initLocation, finalLocation, offset);
                transform.position = initLocation;
                offset += speedInOut;
            }
            else
                offset = 0;
        }
	}
}
