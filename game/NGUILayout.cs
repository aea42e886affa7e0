/*
 * Places this object, or each object in m_goGroupItems, at a screen edge or centre chosen by the
 * alignment enums, then remembers the resulting position so Show and Hide can toggle it. Start
 * picks one branch from m_alignType, m_VerticalAlign and m_horizontalAlign, computes an x,y from
 * CommonAPI.getWidth/getHeight and margins passed through GetRateXPos/GetRateYPos, and hands them
 * with the camera and m_objectCenterPointPos to CommonAPI.transformScreenToWorldV2. The y value
 * counts up from the bottom edge, so top placement subtracts the top margin from the height. Show
 * and Hide depend on Start having run first.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Belnonia/NGUILayout")]
public class NGUILayout : MonoBehaviour
{
	public Camera m_mainCamera;

	public VerticalAlignType m_VerticalAlign;

	public HorizontalAlignType m_horizontalAlign;

	/// <summary>
	/// One passes this GameObject to the placement call; Group passes each entry of m_goGroupItems
	/// instead of this GameObject.
	/// </summary>
	public AlignType m_alignType = AlignType.One;

	public ObjectPointPos m_objectCenterPointPos;

	public int m_nMarginTop;

	public int m_nMarginBottom;

	public int m_nMarginLeft;

	public int m_nMarginRight;

	public GameObject[] m_goGroupItems;

	/// <summary>
	/// Position captured at the end of Start; Show returns to it and Hide offsets from it. Until
	/// Start runs it is the zero vector.
	/// </summary>
	private Vector3 m_vOriPos;

	private void Start()
	{
		if (m_alignType == AlignType.One)
		{
			if (m_VerticalAlign == VerticalAlignType.Up)
			{
				if (m_horizontalAlign == HorizontalAlignType.Left)
				{
					CommonAPI.transformScreenToWorldV2(CommonAPI.GetRateXPos(m_nMarginLeft), CommonAPI.getHeight() - CommonAPI.GetRateYPos(m_nMarginTop), gameObject, m_mainCamera, m_objectCenterPointPos);
				}
				else if (m_horizontalAlign == HorizontalAlignType.Center)
				{
					// Horizontal centre: m_nMarginLeft acts as an offset to the right of the
					// screen midpoint, and m_nMarginRight is ignored.
					CommonAPI.transformScreenToWorldV2(CommonAPI.getWidth() / 2f + CommonAPI.GetRateXPos(m_nMarginLeft), CommonAPI.getHeight() - CommonAPI.GetRateYPos(m_nMarginTop), gameObject, m_mainCamera, m_objectCenterPointPos);
				}
				else if (m_horizontalAlign == HorizontalAlignType.Right)
				{
					CommonAPI.transformScreenToWorldV2(CommonAPI.getWidth() - CommonAPI.GetRateXPos(m_nMarginRight), CommonAPI.getHeight() - CommonAPI.GetRateYPos(m_nMarginTop), gameObject, m_mainCamera, m_objectCenterPointPos);
				}
			}
			else if (m_VerticalAlign == VerticalAlignType.Center)
			{
				if (m_horizontalAlign == HorizontalAlignType.Left)
				{
					// Vertical centre: m_nMarginTop is subtracted from half the height, moving the
					// point downward; m_nMarginBottom is not used.
					CommonAPI.transformScreenToWorldV2(CommonAPI.GetRateXPos(m_nMarginLeft), CommonAPI.getHeight() / 2f - CommonAPI.GetRateYPos(m_nMarginTop), gameObject, m_mainCamera, m_objectCenterPointPos);
				}
				else if (m_horizontalAlign == HorizontalAlignType.Center)
				{
					CommonAPI.transformScreenToWorldV2(CommonAPI.getWidth() / 2f + CommonAPI.GetRateXPos(m_nMarginLeft), CommonAPI.getHeight() / 2f - CommonAPI.GetRateYPos(m_nMarginTop), gameObject, m_mainCamera, m_objectCenterPointPos);
				}
				else if (m_horizontalAlign == HorizontalAlignType.Right)
				{
					CommonAPI.transformScreenToWorldV2(CommonAPI.getWidth() - CommonAPI.GetRateXPos(m_nMarginRight), CommonAPI.getHeight() / 2f - CommonAPI.GetRateYPos(m_nMarginTop), gameObject, m_mainCamera, m_objectCenterPointPos);
				}
			}
			else if (m_VerticalAlign == VerticalAlignType.Bottom)
			{
				if (m_horizontalAlign == HorizontalAlignType.Left)
				{
					// Bottom alignment uses the bottom margin directly as y, since y is measured
					// from the bottom edge.
					CommonAPI.transformScreenToWorldV2(CommonAPI.GetRateXPos(m_nMarginLeft), CommonAPI.GetRateYPos(m_nMarginBottom), gameObject, m_mainCamera, m_objectCenterPointPos);
				}
				else if (m_horizontalAlign == HorizontalAlignType.Center)
				{
					CommonAPI.transformScreenToWorldV2(CommonAPI.getWidth() / 2f + CommonAPI.GetRateXPos(m_nMarginLeft), CommonAPI.GetRateYPos(m_nMarginBottom), gameObject, m_mainCamera, m_objectCenterPointPos);
				}
				else if (m_horizontalAlign == HorizontalAlignType.Right)
				{
					CommonAPI.transformScreenToWorldV2(CommonAPI.getWidth() - CommonAPI.GetRateXPos(m_nMarginRight), CommonAPI.GetRateYPos(m_nMarginBottom), gameObject, m_mainCamera, m_objectCenterPointPos);
				}
			}
		}
		else if (m_alignType == AlignType.Group)
		{
			// None stacks the items vertically in one column; the other vertical values spread
			// them horizontally along one row.
			if (m_VerticalAlign == VerticalAlignType.None)
			{
				if (m_horizontalAlign == HorizontalAlignType.Left)
				{
					float fHeight = CommonAPI.getHeight() - CommonAPI.GetRateYPos(m_nMarginTop) - CommonAPI.GetRateYPos(m_nMarginBottom);
					// Dividing by count + 1 leaves equal gaps at both ends, e.g. height 800 with
					// zero margins and 3 items gives pitch 200 and y values 600, 400, 200. With no
					// items the loop does not run.
					float fPitchY = fHeight / (m_goGroupItems.Length + 1);
					for (int i = 0; i < m_goGroupItems.Length; i++)
					{
						CommonAPI.transformScreenToWorldV2(CommonAPI.GetRateXPos(m_nMarginLeft), CommonAPI.getHeight() - CommonAPI.GetRateYPos(m_nMarginTop) - fPitchY * (i + 1), m_goGroupItems[i].gameObject, m_mainCamera, m_objectCenterPointPos);
					}
				}
				else if (m_horizontalAlign == HorizontalAlignType.Center)
				{
					float fHeight = CommonAPI.getHeight() - CommonAPI.GetRateYPos(m_nMarginTop) - CommonAPI.GetRateYPos(m_nMarginBottom);
					float fPitchY = fHeight / (m_goGroupItems.Length + 1);
					for (int i = 0; i < m_goGroupItems.Length; i++)
					{
						CommonAPI.transformScreenToWorldV2(CommonAPI.getWidth() / 2f + CommonAPI.GetRateXPos(m_nMarginLeft), CommonAPI.getHeight() - CommonAPI.GetRateYPos(m_nMarginTop) - fPitchY * (i + 1), m_goGroupItems[i].gameObject, m_mainCamera, m_objectCenterPointPos);
					}
				}
				else if (m_horizontalAlign == HorizontalAlignType.Right)
				{
					float fHeight = CommonAPI.getHeight() - CommonAPI.GetRateYPos(m_nMarginTop) - CommonAPI.GetRateYPos(m_nMarginBottom);
					float fPitchY = fHeight / (m_goGroupItems.Length + 1);
					for (int i = 0; i < m_goGroupItems.Length; i++)
					{
						CommonAPI.transformScreenToWorldV2(CommonAPI.getWidth() - CommonAPI.GetRateXPos(m_nMarginRight), CommonAPI.getHeight() - CommonAPI.GetRateYPos(m_nMarginTop) - fPitchY * (i + 1), m_goGroupItems[i].gameObject, m_mainCamera, m_objectCenterPointPos);
					}
				}
			}
			else if (m_VerticalAlign == VerticalAlignType.Up)
			{
				// Same spacing along x: width 900 with zero margins and 2 items gives pitch 300
				// and x values 300 and 600.
				float fWidth = CommonAPI.getWidth() - CommonAPI.GetRateXPos(m_nMarginLeft) - CommonAPI.GetRateXPos(m_nMarginRight);
				float fPitchX = fWidth / (m_goGroupItems.Length + 1);
				for (int i = 0; i < m_goGroupItems.Length; i++)
				{
					CommonAPI.transformScreenToWorldV2(CommonAPI.GetRateXPos(m_nMarginLeft) + fPitchX * (i + 1), CommonAPI.getHeight() - CommonAPI.GetRateYPos(m_nMarginTop), m_goGroupItems[i].gameObject, m_mainCamera, m_objectCenterPointPos);
				}
			}
			else if (m_VerticalAlign == VerticalAlignType.Center)
			{
				float fWidth = CommonAPI.getWidth() - CommonAPI.GetRateXPos(m_nMarginLeft) - CommonAPI.GetRateXPos(m_nMarginRight);
				float fPitchX = fWidth / (m_goGroupItems.Length + 1);
				for (int i = 0; i < m_goGroupItems.Length; i++)
				{
					CommonAPI.transformScreenToWorldV2(CommonAPI.GetRateXPos(m_nMarginLeft) + fPitchX * (i + 1), CommonAPI.getHeight() / 2f - CommonAPI.GetRateYPos(m_nMarginTop), m_goGroupItems[i].gameObject, m_mainCamera, m_objectCenterPointPos);
				}
			}
			else if (m_VerticalAlign == VerticalAlignType.Bottom)
			{
				float fWidth = CommonAPI.getWidth() - CommonAPI.GetRateXPos(m_nMarginLeft) - CommonAPI.GetRateXPos(m_nMarginRight);
				float fPitchX = fWidth / (m_goGroupItems.Length + 1);
				for (int i = 0; i < m_goGroupItems.Length; i++)
				{
					CommonAPI.transformScreenToWorldV2(CommonAPI.GetRateXPos(m_nMarginLeft) + fPitchX * (i + 1), CommonAPI.GetRateYPos(m_nMarginBottom), m_goGroupItems[i].gameObject, m_mainCamera, m_objectCenterPointPos);
				}
			}
		}
		// Recorded after layout so Show restores the aligned position; in Group mode this is the
		// container's own position, which the branch above does not pass to the placement call.
		m_vOriPos = transform.position;
	}

	private void Update()
	{
	}

	public void Show()
	{
		transform.position = m_vOriPos;
	}

	public void Hide()
	{
		// Hide drops the object 2000 world units below its recorded position rather than
		// deactivating it; x and z are kept.
		transform.position = new Vector3(m_vOriPos.x, m_vOriPos.y - 2000f, m_vOriPos.z);
	}
}
