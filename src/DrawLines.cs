using UnityEngine;

public class DrawLines
{
	static Texture2D lineTexture;
	
	//Draws a horizontal or vertical line with a stretched 1-pixel texture
	public static void DrawLine (Vector2 a, Vector2 b, int width)
	{
		if (lineTexture == null)
		{
			lineTexture = new Texture2D(1, 1);
			lineTexture.SetPixels32(new Color32[] { new Color32(255, 255, 255, 255) });
			lineTexture.Apply();
		}
		GUI.DrawTexture(new Rect(Mathf.Min(a.x, b.x) - width/2f, Mathf.Min(a.y, b.y) - width/2f, Mathf.Abs(b.x - a.x) + width, Mathf.Abs(b.y - a.y) + width), lineTexture);
	}
}
