using UnityEngine;

/// <summary>
/// Fades its GUITexture: FadeOff lowers the alpha to 0 and FadeOn raises it to 1, fadeSpeed per second.
/// </summary>
[System.Serializable]
[RequireComponent(typeof(GUITexture))]
public class GUITextureControl : MonoBehaviour {

    public float fadeSpeed = 1;

    public virtual void SetColorOn()
    {
        SetAlpha(1);
    }

    public virtual void FadeOff()
    {
        SetAlpha(guiTexture.color.a - fadeSpeed * Time.deltaTime);
    }

    public virtual void FadeOn()
    {
        SetAlpha(guiTexture.color.a + fadeSpeed * Time.deltaTime);
    }

    public virtual bool IsFadeOffCompleted()
    {
        return guiTexture.color.a <= 0;
    }

    public virtual bool IsFadeOnCompleted()
    {
        return guiTexture.color.a >= 1;
    }

    public virtual void SetAlpha(float alpha)
    {
        Color color = guiTexture.color;
        color.a = Mathf.Clamp(alpha, 0, 1);
        guiTexture.color = color;
    }
}
