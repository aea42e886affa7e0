/*
 * Keeps a follower object at this object's position plus per-axis offsets, and places it again
 * every frame from Update while showing is on. Each axis can be switched off separately. The
 * follower's material texture can be swapped between a shown texture and an alpha texture.
 * HideObject stops the following and shifts the follower 20000 units along x. ShowObject turns
 * following back on, so the next Update places it again.
 */
using UnityEngine;

public class BelnoniaFollower : MonoBehaviour
{
	/// <summary>
	/// Must be set before the first Update while showing is on, and before any texture call,
	/// because it is used without a null check.
	/// </summary>
	public GameObject m_goFollower = null;
	
	public Texture2D m_txtureFollower = null;
	public Texture2D m_txtureAlpha = null;
	
	public bool m_bX = true;
	public bool m_bY = true;
	public bool m_bZ = true;
	
	public float m_fOffsetX = 0;
	public float m_fOffsetY = 0;
	public float m_fOffsetZ = 0;
	
	/// <summary>
	/// Starts true, so following begins on the first frame; only HideObject clears it.
	/// </summary>
	private bool m_bShow = true;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_bShow)
		{
			Vector3 vPos = Vector3.zero;
			vPos = gameObject.transform.position;
			// An axis that is off keeps the follower's own value, without its offset.
			if(m_bX && m_bY && m_bZ)
			{
				// Example: with this object at (5, 2, 0) and offsets (1, 0, -3), all axes on gives
				// (6, 2, -3).
				m_goFollower.transform.position = new Vector3(vPos.x + m_fOffsetX, vPos.y + m_fOffsetY, vPos.z + m_fOffsetZ);
			}
			else if(m_bX == false && m_bY && m_bZ)
			{
				m_goFollower.transform.position = new Vector3(m_goFollower.transform.position.x, vPos.y + m_fOffsetY, vPos.z + m_fOffsetZ);
			}
			else if(m_bX && m_bY == false && m_bZ)
			{
				m_goFollower.transform.position = new Vector3(vPos.x + m_fOffsetX, m_goFollower.transform.position.y, vPos.z + m_fOffsetZ);
			}
			else if(m_bX && m_bY && m_bZ == false)
			{
				m_goFollower.transform.position = new Vector3(vPos.x + m_fOffsetX, vPos.y + m_fOffsetY, m_goFollower.transform.position.z);
			}
			else if(m_bX == false && m_bY == false && m_bZ)
			{
				m_goFollower.transform.position = new Vector3(m_goFollower.transform.position.x, m_goFollower.transform.position.y, vPos.z + m_fOffsetZ);
			}
			else if(m_bX == false && m_bY && m_bZ == false)
			{
				m_goFollower.transform.position = new Vector3(m_goFollower.transform.position.x, vPos.y + m_fOffsetY, m_goFollower.transform.position.z);
			}
			else if(m_bX && m_bY == false && m_bZ == false)
			{
				m_goFollower.transform.position = new Vector3(vPos.x + m_fOffsetX, m_goFollower.transform.position.y, m_goFollower.transform.position.z);
			}
			else
			{
				// With all axes off, the follower's position is written back unchanged.
				m_goFollower.transform.position = new Vector3(m_goFollower.transform.position.x, m_goFollower.transform.position.y, m_goFollower.transform.position.z);
			}
		}
	}
	
	public void ShowTexture()
	{
		// Sets the main texture of the follower's renderer material; HideTexture does the same
		// with m_txtureAlpha.
		m_goFollower.renderer.material.SetTexture("_MainTex", m_txtureFollower);
	}
	
	public void HideTexture()
	{
		m_goFollower.renderer.material.SetTexture("_MainTex", m_txtureAlpha);
	}
	
	public void ShowObject()
	{
		m_bShow = true;
	}
	
	public void HideObject()
	{
		m_bShow = false;
		// The shift comes after the flag is cleared, so Update no longer overwrites the new x.
		// ShowObject lets following pull the follower back on the enabled axes.
		m_goFollower.transform.position = new Vector3(m_goFollower.transform.position.x + 20000, m_goFollower.transform.position.y, m_goFollower.transform.position.z);
	}
}
