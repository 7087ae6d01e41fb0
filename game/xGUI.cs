/*
 * Scales immediate-mode GUI from a 1920x1080 layout to the real screen and shifts rectangles
 * sideways when the aspect ratio differs. Setup sets GUI.matrix from the height ratio, and SRect
 * converts coordinates, then applies the shift from Offset.
 */
using UnityEngine;

public class xGUI : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	static float 	ScreenWidth  = 1920;
	static float 	ScreenHeight = 1080;
				
	public static void Setup()
	{
		// Both axes use the height ratio, so widths keep their proportions and only horizontal
		// placement needs Offset.
		Vector3 gScale = new Vector3(Screen.height / ScreenHeight,Screen.height/ScreenHeight,1);
		
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, gScale);			
	}
	
	public static void Offset(Rect rect)
	{
		Offset(rect.x, rect.y, rect.width, rect.height);
	}
	
	public static void Offset(float x, float y, float width, float height)
	{
		Offset(x, y, width, height, x + width / 2);
	}

	public static float Offset(float x, float y, float width, float height, float center)
	{
		float sw = Screen.width;
		float sh = Screen.height;
		
		float ar = sw / sh;
		
		// A 2560x1080 screen gives ar2 = 2.370 / 1.778 ≈ 1.333.
		float ar2 = ar / (ScreenWidth / ScreenHeight);
		
		float x1 = x;
				
		// Left third pins the left edge, right third pins the right edge, and the middle averages
		// both.
		if (center < 1f * ScreenWidth / 3f)
		{ // left
			x1 = x * ar2;		
		}
		else
		if (center > 2f * ScreenWidth / 3f)
		{ // right
			x1 = (x + width) * ar2 - width;
		}
		else
		{ // center
			x1 = ((x + width) * ar2 - width + x * ar2) / 2f;
		}
		
		return x1 - x;
	}
	
	public static Rect SRect(float x, float y, float width, float height)
	{
		// Values at or below one are fractions of the layout size, so a width of 0.5 becomes 960.
		if (x <= 1) 		 	x *= ScreenWidth;
		if (width <= 1) 	 	width *= ScreenWidth;
		if (y <= 1) 		 	y *= ScreenHeight;
		if (height <= 1) 		height *= ScreenHeight;
		
		return SRect(x, y, width, height, x + width / 2f);
	}
	
	public static Rect SRect(float x, float y, float width, float height, float center)
	{
		if (x <= 1) 	  	 	x *= ScreenWidth;
		if (width <= 1) 	 	width *= ScreenWidth;
		if (y <= 1) 		 	y *= ScreenHeight;
		if (height <= 1) 	 	height *= ScreenHeight;
		if (center <= 1) 		center *= ScreenWidth;
		
		float x1 = Offset(x, y, width, height, center);
		
		return new Rect(x + x1, y, width, height);
	}
	
	public static Rect Shift(Rect rect, float xoff)
	{
		return new Rect(rect.x + xoff, rect.y, rect.width, rect.height);	
	}
	
	public static Rect Shift(Rect rect, float xoff, float yoff)
	{
		return new Rect(rect.x + xoff, rect.y + yoff, rect.width, rect.height);	
	}
}
