using UnityEngine;
using RenvaTra.StoryTellers;

/// <summary>
/// A localised text whose &lt;current&gt; and &lt;max&gt; tokens show how many upgrades are owned
/// and how many there are.
/// </summary>
public class GlobalizedUpgradeText : Globalizedtk2dTextMesh
{
	#region Data (Consider as public)
	public int current;
	public int max;
	#endregion

	protected override string OnStringDataToken(IChevronToken pToken)
	{
		if (pToken.key == "current")
		{
			return current.ToString();
		}

		if (pToken.key == "max")
		{
			return max.ToString();
		}

		return base.OnStringDataToken(pToken);
	}
}
