/*
 * Makes a UILabel's text or a UISprite's sprite blink by swapping it, every m_fBlinkTime seconds,
 * between its captured original and an empty text or the m_strAlpha sprite. The original is
 * captured only after multiLanguage reports loading finished. m_bAutoBlink blinks at all times;
 * otherwise SetDoBlink and SetDonotBlink switch blinking on and off, and while it is off the
 * target is kept blank.
 */
using UnityEngine;

public class NGUIBlinkObject : MonoBehaviour
{
	public UILabel m_label;
	public bool m_bAutoBlink = true;
	/// <summary>
	/// True means only m_label is touched and false means only m_sprite is touched.
	/// </summary>
	public bool m_bLabel = true;
	public UISprite m_sprite;
	public float m_fBlinkTime = 0.5f;
	public NGUIMultiLanguage multiLanguage;
	
	private string m_strOriText;
	private bool m_bDoBlink = false;
	private string m_strTextureOne;
	public string m_strAlpha;
	private float m_fStartTime;
	public bool m_bPause;
	/// <summary>
	/// Starts true because the target is showing its original when the component begins.
	/// </summary>
	private bool m_bShowOri = true;
	private bool m_bLoadingFinish = false;
	void Awake()
	{
	}
	
	void Start()
	{
		m_fStartTime = Time.time;
	}
	
	void Update()
	{
		if( !m_bLoadingFinish )
		{
			// multiLanguage must be assigned; it is polled every frame until loading finishes.
			if( multiLanguage.IsFinishedLoading() )
			{
				if( m_bLabel )
				{
					m_strOriText = m_label.text;
				}
				else
				{
					m_strTextureOne = m_sprite.spriteName;
				}
				m_bLoadingFinish = true;
			}
		}
		// Until the original is captured, and while paused, the timer is not reset, so the next
		// toggle happens on the first frame after.
		if( m_bPause || !m_bLoadingFinish )
		return;
		if( (Time.time - m_fStartTime) > m_fBlinkTime )
		{
			if( m_bAutoBlink )
			{
				if( m_bShowOri )
				{
					if( m_bLabel )
					{
						m_label.text = string.Empty;
					}
					else
					{
						m_sprite.spriteName = m_strAlpha;
					}
					m_bShowOri = false;			
				}
				else
				{
					if( m_bLabel )
					{
						m_label.text = m_strOriText;
					}
					else
					{
						m_sprite.spriteName = m_strTextureOne;
					}
					m_bShowOri = true;
				}
			}
			else if( m_bDoBlink )
			{
				if( m_bShowOri )
				{
					if( m_bLabel )
					{
						m_label.text = string.Empty;
					}
					else
					{
						m_sprite.spriteName = m_strAlpha;
					}
					m_bShowOri = false;			
				}
				else
				{
					if( m_bLabel )
					{
						m_label.text = m_strOriText;
					}
					else
					{
						m_sprite.spriteName = m_strTextureOne;
					}
					m_bShowOri = true;
				}
			}
			else
			{
				// m_bShowOri is not changed here, so a later SetDoBlink continues the toggle from
				// the phase that was last recorded.
				if( m_bLabel )
				{
					m_label.text = string.Empty;
				}
				else
				{
					m_sprite.spriteName = m_strAlpha;
				}
			}
			
			// The timer resets only after an interval has elapsed, so each interval is measured
			// from the last change.
			m_fStartTime = Time.time;
		}
	}
	
	public void SetDoBlink()
	{
		m_bDoBlink = true;
	}
	
	public void SetDonotBlink()
	{
		m_bDoBlink = false;
	}
}
