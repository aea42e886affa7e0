// Stand-in for Prime31's MonoBehaviourGUI: beginColumn/endColumn only group the OnGUI buttons into columns.
using UnityEngine;

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour
	{
		/// <summary>The column the buttons being drawn belong to: 1 or 2, 0 outside any.</summary>
		protected int column;

		protected void beginColumn()
		{
			column = 1;
		}

		protected void endColumn()
		{
			endColumn(false);
		}

		/// <summary>Closes the column; with hasSecondColumn the next buttons form the second one.</summary>
		protected void endColumn(bool hasSecondColumn)
		{
			column = hasSecondColumn ? column + 1 : 0;
		}
	}
}
