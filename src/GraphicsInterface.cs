using UnityEngine;

/// <summary>
/// The level's HUD. Its flags are shown by the interface; each frame it counts the score up toward
/// Simulator.desireScore, a point a frame, and the level ends only once the count has caught up.
/// </summary>
[System.Serializable]
public class GraphicsInterface : MonoBehaviour {

    [System.NonSerialized]
    public static bool showPerfect;
    [System.NonSerialized]
    public static bool showGameOver;
    /// <summary>
    /// The boss's endurance left, from 1 down to 0.
    /// </summary>
    [System.NonSerialized]
    public static float bossHealth;

    public virtual void Update()
    {
        if (GameManager.currentScore < Simulator.desireScore)
            GameManager.currentScore++;
    }
}
