/// <summary>
/// The achievements unlocked so far; Simulator.CheckAchievement sets them.
/// </summary>
[System.Serializable]
public class Achievement
{
    public static bool UNL_LIEUTENANT;
    public static bool UNL_COMMANDER;
    public static bool UNL_CAPTAIN;
    public static bool UNL_V_ALMIRANT;
    public static bool UNL_ALMIRANT;
    public static bool UNL_GLORIOUS;
    public static bool UNL_MR_ACCURACY_1;
    public static bool UNL_MR_ACCURACY_2;
    public static bool UNL_SHIELD;
    public static bool UNL_COUNTER;
}
