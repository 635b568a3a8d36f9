/// <summary>
/// The edition of this build: the free, ad-supported one.
/// </summary>
[System.Serializable]
public class Config
{
    public static readonly bool LITE_VERSION = true;
}
