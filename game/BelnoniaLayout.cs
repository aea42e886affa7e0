/*
 * Positions a UI object, or a row or column of objects, once in Start. It computes a screen point
 * from the alignment settings and margins, then passes that point, the target object, the camera
 * and the center-point setting to CommonAPI.transformScreenToWorldV2. Normal mode works on this
 * object alone, while Group mode spaces each entry of m_goGroupItems evenly between the margins.
 * After those calls the object's position is stored. Hide pushes the object away by a fixed world
 * offset from that stored position and Show puts it back, so both need Start to have run first.
 */
using UnityEngine;

public class BelnoniaLayout : MonoBehaviour {

	public Camera m_mainCamera;

	public VerticalAlignType m_VerticalAlign;
	public HorizontalAlignType m_horizontalAlign;
	/// <summary>
	/// Normal places only this object from the two align settings. Group places each entry of
	/// m_goGroupItems and never passes this object to the placement call.
	/// </summary>
	public AlignType m_alignType = AlignType.Normal;

	public ObjectPointPos m_objectCenterPointPos;

	/// <summary>
	/// Each margin is turned into a screen offset by CommonAPI.GetRateXPos or GetRateYPos every
	/// time it is used. Which margins count depends on the branch: for example, horizontal Center
	/// adds m_nMarginLeft to half the width as a rightward offset and ignores m_nMarginRight.
	/// </summary>
	public int m_nMarginTop;
	public int m_nMarginBottom;
	public int m_nMarginLeft;
	public int m_nMarginRight;

	public GameObject[] m_goGroupItems;

	/// <summary>
	/// World position captured at the end of Start. Show and Hide both work from it, so calling
	/// them before Start would use the default zero vector.
	/// </summary>
	Vector3 m_vOriPos;

	// Use this for initialization
	void Start () {


		if(m_alignType == AlignType.Normal)
		{
			// Y grows upward here. Top rows use the height minus the converted top margin, and
			// bottom rows use the converted bottom margin as it is.
			if(m_VerticalAlign == VerticalAlignType.Top)
			{
				if(m_horizontalAlign == HorizontalAlignType.Left)
				{
					CommonAPI.transformScreenToWorldV2
					(
						CommonAPI.GetRateXPos(m_nMarginLeft)
						, CommonAPI.getHeight() - (CommonAPI.GetRateYPos(m_nMarginTop))

						, gameObject
						, m_mainCamera
						, m_objectCenterPointPos
						
					);
				}
				else if(m_horizontalAlign == HorizontalAlignType.Center)
				{
					CommonAPI.transformScreenToWorldV2
					(
						(CommonAPI.getWidth() / 2) + CommonAPI.GetRateXPos(m_nMarginLeft)
						, CommonAPI.getHeight() - (CommonAPI.GetRateYPos(m_nMarginTop))
						
						, gameObject
						, m_mainCamera
						, m_objectCenterPointPos
						
						);
				}
				else if(m_horizontalAlign == HorizontalAlignType.Right)
				{
					
					CommonAPI.transformScreenToWorldV2
					(
						CommonAPI.getWidth() - CommonAPI.GetRateXPos(m_nMarginRight)
						, CommonAPI.getHeight() - (CommonAPI.GetRateYPos(m_nMarginTop))
						
						, gameObject
						, m_mainCamera
						, m_objectCenterPointPos
						
						);

				}
			}
			else if(m_VerticalAlign == VerticalAlignType.Center)
			{
				
				if(m_horizontalAlign == HorizontalAlignType.Left)
				{
					CommonAPI.transformScreenToWorldV2
					(
						CommonAPI.GetRateXPos(m_nMarginLeft)
						, CommonAPI.getHeight() / 2 - CommonAPI.GetRateYPos(m_nMarginTop)
						
						, gameObject
						, m_mainCamera
						, m_objectCenterPointPos
						
						);
				}
				else if(m_horizontalAlign == HorizontalAlignType.Center)
				{
					
					CommonAPI.transformScreenToWorldV2
					(
						(CommonAPI.getWidth() / 2) + CommonAPI.GetRateXPos(m_nMarginLeft)
						, CommonAPI.getHeight() / 2 - CommonAPI.GetRateYPos(m_nMarginTop)
						
						, gameObject
						, m_mainCamera
						, m_objectCenterPointPos
						
						);
				}
				else if(m_horizontalAlign == HorizontalAlignType.Right)
				{
					
					CommonAPI.transformScreenToWorldV2
					(
						CommonAPI.getWidth() - CommonAPI.GetRateXPos(m_nMarginRight)
						, CommonAPI.getHeight() / 2 - CommonAPI.GetRateYPos(m_nMarginTop)
						
						, gameObject
						, m_mainCamera
						, m_objectCenterPointPos
						
						);
				}
			}
			else if(m_VerticalAlign == VerticalAlignType.Bottom)
			{
				
				if(m_horizontalAlign == HorizontalAlignType.Left)
				{
					CommonAPI.transformScreenToWorldV2
					(
						CommonAPI.GetRateXPos(m_nMarginLeft)
						, CommonAPI.GetRateYPos(m_nMarginBottom)

						, gameObject
						, m_mainCamera
						, m_objectCenterPointPos
						
						);
				}
				else if(m_horizontalAlign == HorizontalAlignType.Center)
				{
					
					CommonAPI.transformScreenToWorldV2
					(
						(CommonAPI.getWidth() / 2) + CommonAPI.GetRateXPos(m_nMarginLeft)
						, CommonAPI.GetRateYPos(m_nMarginBottom)

						, gameObject
						, m_mainCamera
						, m_objectCenterPointPos
						
						);
				}
				else if(m_horizontalAlign == HorizontalAlignType.Right)
				{
					
					CommonAPI.transformScreenToWorldV2
					(
						CommonAPI.getWidth() - CommonAPI.GetRateXPos(m_nMarginRight)
						, CommonAPI.GetRateYPos(m_nMarginBottom)

						, gameObject
						, m_mainCamera
						, m_objectCenterPointPos
						
						);
				}
			}
		}
		else if(m_alignType == AlignType.Group)
		{
			// With no vertical align, Group stacks the items in a column at the chosen horizontal
			// spot. With Top, Center or Bottom it lays them in a row instead, and
			// m_horizontalAlign is not read.
			if(m_VerticalAlign == VerticalAlignType.None)
			{
				if(m_horizontalAlign == HorizontalAlignType.Left)
				{
					float fHeight = (CommonAPI.getHeight() - CommonAPI.GetRateYPos(m_nMarginTop)) 
					- (CommonAPI.GetRateYPos(m_nMarginBottom));
					
					// Dividing by the count plus one leaves equal gaps above the first item and
					// below the last. Example: a height of 800 with converted margins of 100 and
					// 100 gives fHeight 600; three items give a pitch of 150, placing them at Y
					// 550, 400 and 250. An empty array skips the loop, and the plus one keeps the
					// divisor from being zero.
					float fPitchY = fHeight / (m_goGroupItems.Length + 1);
					
					for(int i = 0; i < m_goGroupItems.Length; i++)
					{
						CommonAPI.transformScreenToWorldV2
						(
							CommonAPI.GetRateXPos(m_nMarginLeft)
							, CommonAPI.getHeight() - CommonAPI.GetRateYPos(m_nMarginTop) - fPitchY * (i+1)

							, m_goGroupItems[i].gameObject
							, m_mainCamera
							, m_objectCenterPointPos
							
						);
					}
				}
				else if(m_horizontalAlign == HorizontalAlignType.Center)
				{
					
					float fHeight = (CommonAPI.getHeight() - CommonAPI.GetRateYPos(m_nMarginTop)) 
					- (CommonAPI.GetRateYPos(m_nMarginBottom));
					
					float fPitchY = fHeight / (m_goGroupItems.Length + 1);
					
					for(int i = 0; i < m_goGroupItems.Length; i++)
					{
						CommonAPI.transformScreenToWorldV2
						(
							(CommonAPI.getWidth() / 2) + CommonAPI.GetRateXPos(m_nMarginLeft)
							, CommonAPI.getHeight() - CommonAPI.GetRateYPos(m_nMarginTop) - fPitchY * (i+1)

							, m_goGroupItems[i].gameObject
							, m_mainCamera
							, m_objectCenterPointPos
							
							);
					}
				}
				else if(m_horizontalAlign == HorizontalAlignType.Right)
				{
					float fHeight = (CommonAPI.getHeight() - CommonAPI.GetRateYPos(m_nMarginTop)) 
					- (CommonAPI.GetRateYPos(m_nMarginBottom));
					
					float fPitchY = fHeight / (m_goGroupItems.Length + 1);
					
					for(int i = 0; i < m_goGroupItems.Length; i++)
					{
						CommonAPI.transformScreenToWorldV2
						(
							CommonAPI.getWidth() - CommonAPI.GetRateXPos(m_nMarginRight)
							, CommonAPI.getHeight() - CommonAPI.GetRateYPos(m_nMarginTop) - fPitchY * (i+1)

							, m_goGroupItems[i].gameObject
							, m_mainCamera
							, m_objectCenterPointPos
							
							);
					}
				}
			}
			else if(m_VerticalAlign == VerticalAlignType.Top)
			{
				float fWidth = (CommonAPI.getWidth() - CommonAPI.GetRateXPos(m_nMarginLeft)) 
				- (CommonAPI.GetRateXPos(m_nMarginRight));
				
				// The same spacing is applied across the width. Example: a width of 1000 with
				// converted margins of 100 and 100 and four items gives a pitch of 160, so X runs
				// 260, 420, 580 and 740.
				float fPitchX = fWidth / (m_goGroupItems.Length + 1);
				
				for(int i = 0; i < m_goGroupItems.Length; i++)
				{
					CommonAPI.transformScreenToWorldV2
					(
						CommonAPI.GetRateXPos(m_nMarginLeft) + fPitchX * (i+1)
						, CommonAPI.getHeight() - CommonAPI.GetRateYPos(m_nMarginTop)

						, m_goGroupItems[i].gameObject
						, m_mainCamera
						, m_objectCenterPointPos
						
					);
				}
			}
			else if(m_VerticalAlign == VerticalAlignType.Center)
			{
				float fWidth = (CommonAPI.getWidth() - CommonAPI.GetRateXPos(m_nMarginLeft)) 
				- (CommonAPI.GetRateXPos(m_nMarginRight));
				
				float fPitchX = fWidth / (m_goGroupItems.Length + 1);
				
				for(int i = 0; i < m_goGroupItems.Length; i++)
				{
					CommonAPI.transformScreenToWorldV2
					(
						CommonAPI.GetRateXPos(m_nMarginLeft) + fPitchX * (i+1)
						, CommonAPI.getHeight() / 2 - CommonAPI.GetRateYPos(m_nMarginTop)

						, m_goGroupItems[i].gameObject
						, m_mainCamera
						, m_objectCenterPointPos
						
					);
				}
			}
			else if(m_VerticalAlign == VerticalAlignType.Bottom)
			{
				float fWidth = (CommonAPI.getWidth() - CommonAPI.GetRateXPos(m_nMarginLeft)) 
				- (CommonAPI.GetRateXPos(m_nMarginRight));
				
				float fPitchX = fWidth / (m_goGroupItems.Length + 1);
				
				for(int i = 0; i < m_goGroupItems.Length; i++)
				{
					CommonAPI.transformScreenToWorldV2
					(
						CommonAPI.GetRateXPos(m_nMarginLeft) + fPitchX * (i+1)
						, CommonAPI.GetRateYPos(m_nMarginBottom)

						, m_goGroupItems[i].gameObject
						, m_mainCamera
						, m_objectCenterPointPos
						
					);
				}
			}
				
		}

		// Taken after the alignment calls so it holds whatever position they left. In Group mode
		// this is the object's own position, which those calls did not receive.
		m_vOriPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Show()
	{
		transform.position = m_vOriPos;
	}

	public void Hide()
	{
		// Moves the object 2000 world units below the stored spot instead of disabling it. Show
		// restores the stored position exactly.
		transform.position = new Vector3(m_vOriPos.x, m_vOriPos.y - 2000.0f, m_vOriPos.z);
	}
}
