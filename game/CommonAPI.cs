using UnityEngine;

/// <summary>
/// Screen helpers shared by the layout scripts. Margins are given for a 480 x 800 screen and
/// scaled to the real one.
/// </summary>
public static class CommonAPI
{
	const int BASE_WIDTH = 480;
	const int BASE_HEIGHT = 800;

	public static int getWidth()
	{
		return Screen.width;
	}

	public static int getHeight()
	{
		return Screen.height;
	}

	/// <summary>
	/// A horizontal margin scaled to the screen width, e.g. 48 on a 720-wide screen gives 72.
	/// </summary>
	public static int GetRateXPos(int nMargin)
	{
		return nMargin * getWidth() / BASE_WIDTH;
	}

	public static int GetRateYPos(int nMargin)
	{
		return nMargin * getHeight() / BASE_HEIGHT;
	}

	/// <summary>
	/// Puts the target at the screen point (pixels from the bottom left) through the camera,
	/// keeping its depth.
	/// </summary>
	public static void transformScreenToWorldV2(float fX, float fY, GameObject goTarget, Camera camera, ObjectPointPos pointPos)
	{
		Vector3 vPos = camera.ScreenToWorldPoint(new Vector3(fX, fY, 0));
		goTarget.transform.position = new Vector3(vPos.x, vPos.y, goTarget.transform.position.z);
	}

	/// <summary>
	/// True when every character is an English letter.
	/// </summary>
	public static bool IsOnlyAlphabetChar(string strText)
	{
		foreach(char c in strText)
		{
			if(!((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z')))
			{
				return false;
			}
		}
		return true;
	}
}
