/*
 * Drives a GUITexture button that slides between a start and an end pixel position and flashes
 * when clicked. Initialize sets the texture, the normal colour and a resting state. ButtonEnter
 * and ButtonExit then switch the state that Update reads to move the inset toward the end or start
 * position, and IsOnTarget reports arrival. CheckHitTexture reports a left click only in the frame
 * the button goes down, so callers poll it every frame.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ButtonCustomized : MonoBehaviour {

	private Vector2 initLocation;
	private Vector2 finalLocation;
	/// <summary>
	/// Update moves the button only for ENTER and EXIT, so STAY, which is also the default 0,
	/// leaves it where it is.
	/// </summary>
	private int BUTTON_STAY = 0;
	private int BUTTON_ENTER = 1;
	private int BUTTON_EXIT = 2;
	
	public Color hilightedColor = new Color(1.0f,1.0f,1.0f,1.0f);
	public Color normalColor = new Color(0.5f,0.5f,0.5f,0.5f);
	
	
	private GUITexture gui;
	private bool wasPushed;
	
	private int state;
	/// <summary>
	/// Amount added to offset on each frame the button is off target; offset is the blend factor
	/// passed to Math.Vector2Lerp.
	/// </summary>
	private float speedInOut = 1.3f;
	
	private float offset;
	private bool onTarget;
	
	public virtual void Initialize(Texture _texture)
	{
		guiTexture.texture = _texture;
		guiTexture.color = normalColor;
		onTarget = true;
		state = BUTTON_STAY;
	}
	
	public virtual void Initialize(Texture _texture, Vector2 _initLocation, Vector2 _finalLocation)
	{
		Initialize(_texture);
		
		initLocation = _initLocation;
		finalLocation = _finalLocation;
		
		initLocation.x = CustomTools.GetScreenWidthPos(initLocation.x);
		initLocation.y = CustomTools.GetScreenHeightPos(initLocation.y);
		
		finalLocation.x = CustomTools.GetScreenWidthPos(finalLocation.x);
		finalLocation.y = CustomTools.GetScreenHeightPos(finalLocation.y);
		
		// Rect is a struct, so the inset is copied, edited and assigned back; assigning
		// guiTexture.pixelInset.x directly would not compile.
		Rect inset = guiTexture.pixelInset;
		inset.x = initLocation.x;
		inset.y = initLocation.y;
		guiTexture.pixelInset = inset;
	}
	
	public virtual void Update () {
		var pos = new Vector2(guiTexture.pixelInset.x,guiTexture.pixelInset.y);
		
		if (state == BUTTON_ENTER)
		{
			// Arrival needs an exact match with the target; until then offset rises by 1.3 per
			// frame, and only on the frame pos equals the target does onTarget turn true and
			// offset return to 0.
			if (pos != finalLocation)
			{
				var newPos = Math.Vector2Lerp(pos, finalLocation , offset);
				Rect inset = guiTexture.pixelInset;
				inset.x = newPos.x;
				inset.y = newPos.y;
				guiTexture.pixelInset = inset;
				offset += speedInOut;
				onTarget = false;
			}
			else{
				onTarget = true;
				offset = 0.0f;
			}
		}else if (state == BUTTON_EXIT){
			if (pos != initLocation)
			{
				var newPos = Math.Vector2Lerp(pos, initLocation , offset);
				Rect inset = guiTexture.pixelInset;
				inset.x = newPos.x;
				inset.y = newPos.y;
				guiTexture.pixelInset = inset;
				offset += speedInOut;
				onTarget = false;
			}
			else{
				onTarget = true;
				offset = 0.0f;
			}
		}
	}
	
	public virtual bool CheckHitTexture()
	{
		if (guiTexture.HitTest(Input.mousePosition))
		{
			if (Input.GetMouseButtonDown(0)) {
				guiTexture.color = hilightedColor;
				wasPushed = true;
				// The highlight lasts 0.1 s, then ResetTexture restores normalColor.
				Invoke("ResetTexture", 0.1f);
				return true;
			}
		}
		
		return false;
	}
	
	public virtual void ButtonEnter()
	{
		state = BUTTON_ENTER;
	}
	
	public virtual void ButtonExit()
	{
		state = BUTTON_EXIT;
	}
	
	public virtual bool IsOnTarget()
	{
		return onTarget;
	}
	
	public virtual void SetLocation(Vector2 _initLocation, Vector2 _finalLocation)
	{
		// Unlike the three-argument Initialize, these positions are used as given, without the
		// CustomTools conversion.
		initLocation = _initLocation;
		finalLocation = _finalLocation;
		
		Rect inset = guiTexture.pixelInset;
		inset.x = initLocation.x;
		inset.y = initLocation.y;
		guiTexture.pixelInset = inset;
	}
	
	public virtual void SetDimension(float _width, float _height)
	{
		Rect inset = guiTexture.pixelInset;
		inset.width = _width;
		inset.height = _height;
		guiTexture.pixelInset = inset;
	}
	
	public virtual float GeTextureWidth()
	{
		return guiTexture.texture.width;
	}
	
	public virtual float GetTextureHeight()
	{
		return guiTexture.texture.height;
	}
	
	public virtual float GetWidth()
	{
		return guiTexture.pixelInset.width;
	}
	
	public virtual float GetHeight()
	{
		return guiTexture.pixelInset.height;
	}
	
	public virtual void ResetTexture()
	{
		guiTexture.color = normalColor;
	}
}
