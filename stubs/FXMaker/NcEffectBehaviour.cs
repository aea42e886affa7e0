// Stand-in for FXMaker's NcEffectBehaviour: the base of the game's effect scripts, passing speed changes down a tree.
using System.Collections.Generic;
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
	static readonly HashSet<GameObject> s_adjusting = new HashSet<GameObject>();

	public virtual void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
	{
	}

	/// <summary>Tells the NcEffectBehaviours of target and its children the new speed, at run time.
	/// A target already being adjusted (objects linked in a ring) is skipped.</summary>
	public static void AdjustSpeedRuntime(GameObject target, float fSpeedRate)
	{
		if (target == null || !s_adjusting.Add(target))
		{
			return;
		}
		try
		{
			foreach (NcEffectBehaviour effect in target.GetComponentsInChildren<NcEffectBehaviour>())
			{
				effect.OnUpdateEffectSpeed(fSpeedRate, true);
			}
		}
		finally
		{
			s_adjusting.Remove(target);
		}
	}
}
