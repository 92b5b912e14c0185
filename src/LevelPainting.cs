using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;

/// <summary>
/// The painting of one level: covered until the level is completed, framed in gold once it is
/// completed without a death. Paintings sort by name, as level buttons do.
/// </summary>
public class LevelPainting : PVMonoBehaviour, System.IComparable<LevelPainting>
{
	#region Data (Consider as public)
	public LevelObject level;
	#endregion

	#region Data (Consider as private)
	GameObject cover;
	GameObject goldFrame;
	#endregion

	#region Monomethods
	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		cover = GetElement<Transform>("*/Cover").gameObject;
		goldFrame = GetElement<Transform>("*/GoldFrame").gameObject;
	}
	#endregion

	#region Public methods
	public void Setup(bool completed, bool perfected)
	{
		cover.SetActive(!completed);
		goldFrame.SetActive(completed && perfected);
	}

	public int CompareTo(LevelPainting other)
	{
		return new System.Collections.CaseInsensitiveComparer().Compare(this.name, other.name);
	}
	#endregion
}
