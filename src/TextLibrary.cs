/// <summary>
/// The strings that the level scene shows, by ID.
/// </summary>
[System.Serializable]
public class TextLibrary
{
    [System.NonSerialized]
    public static int TEXT_LEVEL = 0;
    [System.NonSerialized]
    public static int TEXT_LOADING = 1;

    private static string[] strings;

    public static void Initialize()
    {
        if (strings == null)
            strings = new string[] { "Level", "Loading..." };
    }

    public static string GetString(int id)
    {
        return strings[id];
    }
}
