/*
 * Shows or hides a GUIText object and fills it with strings from TextLibrary by id, or with text
 * given directly. Initialize must be called explicitly, because no Start runs it.
 */
using UnityEngine;

[System.Serializable]
public class GUITextControl : MonoBehaviour {

    public int textID;
    public bool visble;

    public virtual void Initialize()
    {
        TextLibrary.Initialize();

        if (visble) 
            Visible();
        else 
            Invisible();

        guiText.text = TextLibrary.GetString(textID);
    }

    public virtual void Visible()
    {
        // Setting active turns off the whole game object, not just the text.
        gameObject.active = true;
    }

    public virtual void Invisible()
    {
        gameObject.active = false;
    }

    public virtual void SetText(int _textId)
    {
        guiText.text = TextLibrary.GetString(_textId);
    }

    public virtual void SetText(string _text)
    {
        guiText.text = _text;
    }
}
