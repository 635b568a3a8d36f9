using UnityEngine;

[System.Serializable]
public class Addtorque : MonoBehaviour {

    /*
    Add a rotation to the object that uses this script. 
    
    Options
    torqueY     - Rotation on Y axis
    torqueZ     - Rotation on Z axis
    torqueX     - Rotation on X axis
    timeStopTorque - Seconds until the rotation stops (0 = never)
    */

    public float torqueX = 0.0f;
    public float torqueY = 0.0f;
    public float torqueZ = 0.0f;
    public float timeStopTorque = 0.0f;
    private Transform thisTransform;

    public virtual void Start()
    {	//cache variables
        thisTransform = transform;	
        if (timeStopTorque > 0){
            // Invoke finds Disable by name, so renaming it stops the timer silently. Zero or
            // negative time spins forever.
            Invoke("Disable", timeStopTorque);
        }
    }

    /// <summary>
    /// Values are degrees per second: 90 on torqueY turns a quarter turn each second at any frame
    /// rate.
    /// </summary>
    public virtual void Update()
    {
        //rotate the object
        thisTransform.Rotate(new Vector3(torqueX * Time.deltaTime, 
                                        torqueY * Time.deltaTime, 
                                        torqueZ * Time.deltaTime));
    }

    public virtual void Disable()
    {
        enabled = false;
    }
}
