// Stand-in for NGUI's UIGrid: on the Update after repositionNow is set, stacks its active children top to bottom.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
	public float cellHeight = 80;

	void Update()
	{
		if (!repositionNow)
		{
			return;
		}
		repositionNow = false;
		int row = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child == null || !child.gameObject.activeSelf)
			{
				continue;
			}
			Vector3 p = child.localPosition;
			child.localPosition = new Vector3(p.x, -row * cellHeight, p.z);
			row++;
		}
	}
}
