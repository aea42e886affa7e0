// Stand-in for NGUI's widgets (UILabel, UISprite, UISlicedSprite, UITexture, UIPanel): they only hold what the game sets.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	string m_text = "";

	public string text
	{
		get { return m_text; }
		set { m_text = value ?? ""; }
	}
}

public class UISprite : MonoBehaviour
{
	public string spriteName { get; set; }
}

public class UISlicedSprite : UISprite
{
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture { get; set; }
	public Shader shader { get; set; }
}

public class UIPanel : MonoBehaviour
{
}
