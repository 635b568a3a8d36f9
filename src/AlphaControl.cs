/*
 * Makes the renderer's material fade toward a randomly chosen alpha, picking a new target every
 * rate seconds and easing the current alpha toward it each frame.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AlphaControl : MonoBehaviour {

    public float rate;          //seconds between new alpha targets
    public float alphaSpeed;
    public float maxAlpha;      //higher alpha
    public float minAlpha;      //lower alpha
    private float desireAlpha;

    public virtual void Start()
    {
        SetNewAlpha();

        Color newColor;

        newColor = transform.renderer.material.color;

        newColor.a = desireAlpha;

        transform.renderer.material.color = newColor;

        InvokeRepeating("SetNewAlpha",rate,rate);
    }

    public virtual void Update()
    {
        // Lerp by alphaSpeed*deltaTime closes that fraction of the remaining gap each frame:
        // alphaSpeed 2 at 0.02 s moves 4% closer, and a fraction of 1 or more snaps to the target.
        float currentAlpha =  Mathf.Lerp ( transform.renderer.material.color.a , desireAlpha , alphaSpeed * Time.deltaTime ) ;

        Color newColor;

        newColor = transform.renderer.material.color;

        newColor.a = currentAlpha;

        transform.renderer.material.color = newColor;

    }


    public virtual void SetNewAlpha()
    {
       desireAlpha = UnityEngine.Random.Range(maxAlpha,minAlpha);
    }
}
