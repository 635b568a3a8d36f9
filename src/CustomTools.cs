using UnityEngine;

[System.Serializable]
public class CustomTools
{
    /// <summary>
    /// A fraction of the screen's width in pixels: 0.5 on 800 pixels gives 400.
    /// </summary>
    public static float GetScreenWidthPos(float x)
    {
        return x * Screen.width;
    }

    public static float GetScreenHeightPos(float y)
    {
        return y * Screen.height;
    }

    /// <summary>
    /// The tens digit: 40 gives 4, 7 gives 0.
    /// </summary>
    public static int GetFirstDecimalDigit(int n)
    {
        return n / 10 % 10;
    }
}
