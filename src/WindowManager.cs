/// <summary>
/// Simulator.Awake initializes it; no window is opened or read in these files.
/// </summary>
[System.Serializable]
public class WindowManager
{
    public static void Initialize()
    {
    }
}
