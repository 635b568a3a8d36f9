/*
 * Now and then plays the "horizontal-loop" animation, at random, counted in frames.
 */
using UnityEngine;

public class LoopingHAnimationController : MonoBehaviour {

	public Animator animation;
    private bool onLooping;
    private int count;
    public int rate = 100;

	// Use this for initialization
	void Start () {
        onLooping = false;
	}
	
	// Update is called once per frame
	void Update () {
        if(!onLooping && rate != 0) {
            count++;
            // Runs on every rate-th frame. Random.Range with ints gives 0 to 9, so 6 to 9 pass, a
            // 40% chance. If the roll fails, count keeps growing, and the next chance comes at the
            // next multiple of rate.
            if (count != 0 && count % rate == 0 && Random.Range(0, 10) > 5) {
                Loop();
                count = 0;
            }
        }
	}

    void Loop() {
        onLooping = true;
		animation.Play("horizontal-loop");
        // Frame counting stays paused for 5 seconds while the loop plays.
        Invoke("Stop", 5);
    }

    void Stop() {
        onLooping = false;
    }
}
