/*
 * Chooses one of three font sets by screen width and publishes it in the static fonts array, which
 * other code indexes with FONT_SMALL, FONT_MED and FONT_BIG.
 */
using UnityEngine;

[System.Serializable]
public class FontsManager : MonoBehaviour {

    [System.NonSerialized]
    public static int FONT_SMALL = 0;
    [System.NonSerialized]
    public static int FONT_MED = 1;
    [System.NonSerialized]
    public static int FONT_BIG = 2;

    [System.NonSerialized]
    public static Font[] fonts;

    public Font[] fontsSmall;
    public Font[] fontsMed;
    public Font[] fontsBig;
    
    public virtual void Awake()
    {
        // The length comes from fontsSmall, so fontsMed and fontsBig need at least as many
        // entries.
        var fontsLength = fontsSmall.Length;
        fonts = new Font[fontsLength];

        // Widths up to 480 pick small, up to 960 medium, and anything wider big; for example, 800
        // pixels takes fontsMed.
        if (Screen.width <= 480)
        {
            for (var i = 0; i < fontsLength; i++)
            {
                fonts[i] = fontsSmall[i];
                fontsSmall[i] = null;
            }
        }
        else if (Screen.width <= 960) {
            for (var i = 0; i < fontsLength; i++)
            {
                fonts[i] = fontsMed[i];
                fontsMed[i] = null;
            }
        }
        else {
            for (var i = 0; i < fontsLength; i++)
            {
                fonts[i] = fontsBig[i];
                fontsBig[i] = null;
            }
        }
        fontsSmall = null;
        fontsBig = null;
    }
}
