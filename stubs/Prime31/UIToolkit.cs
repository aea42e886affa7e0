// Stand-in for Prime31 UIToolkit's UITextureInfo and UIUVRect: what BelnoniaSprite stores for each atlas frame.
using UnityEngine;

public class UITextureInfo
{
	public Rect frame;
	public UIUVRect uvRect;
	public Rect spriteSourceSize;
	public Vector2 sourceSize;
	public bool trimmed;
	public bool rotated;
}

/// <summary>A frame of an atlas in UV terms: v counts up from the bottom while atlas y counts down.</summary>
public struct UIUVRect
{
	public Vector2 lowerLeftUV;
	public Vector2 uvDimensions;

	public UIUVRect(int x, int y, int width, int height, Vector2 textureSize)
	{
		lowerLeftUV = new Vector2(x / textureSize.x, 1f - (y + height) / textureSize.y);
		uvDimensions = new Vector2(width / textureSize.x, height / textureSize.y);
	}
}
