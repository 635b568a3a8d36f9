using UnityEngine;

/// <summary>
/// The running game: level, score and the player's stock, kept across the level scenes.
/// </summary>
[System.Serializable]
public class GameManager
{
    [System.NonSerialized]
    public static int DIRECTION_LEFT = 0;
    [System.NonSerialized]
    public static int DIRECTION_RIGHT = 1;
    [System.NonSerialized]
    public static string SCENE_LEVEL = "Level";
    [System.NonSerialized]
    public static string SCENE_MENU = "Menu";
    [System.NonSerialized]
    public static int INITIAL_LIFES = 3;

    public static int currentLevel;
    public static int currentScore;
    public static int currentLifes;
    public static int currentCounters;
    public static int currentNuclears;
    public static int rankedScore;

    private static bool initialized;

    /// <summary>
    /// Every level's Simulator.Awake calls this: only the first call starts a new game, at level 1.
    /// </summary>
    public static void Initialize()
    {
        if (initialized)
            return;
        initialized = true;
        currentLevel = 1;
        currentScore = 0;
        currentLifes = INITIAL_LIFES;
        currentCounters = 0;
        currentNuclears = 0;
    }

    public static void NextLevel()
    {
        currentLevel++;
        Application.LoadLevel(SCENE_LEVEL);
    }

    public static void BackToMenu()
    {
        Application.LoadLevel(SCENE_MENU);
    }
}
