using UnityEngine;

public class Math : MonoBehaviour {
		
	public static Vector2 Vector2Lerp(Vector2 v1, Vector2 v2, float pos)
	{	    
	    return new Vector2(Mathf.Lerp(v1.x, v2.x, pos), Mathf.Lerp(v1.y, v2.y, pos));
	}
	
	/// <summary>
	/// Maps a 0..360 angle into -180..180. For example, 270 becomes -90.
	/// </summary>
	public static float GetAngleToPosAndNeg (float angle)
	{
		if(angle > 180){
			return -(360 - angle);
		}
		
		return angle;
	}
	
	/// <summary>
	/// Reverse of the mapping above. For example, -90 becomes 270.
	/// </summary>
	public static float GetAngleFromPosAndNeg (float angle)
	{
		if(angle < 0){
			return 360 + angle;
		}
		
		return angle;
	}
}
