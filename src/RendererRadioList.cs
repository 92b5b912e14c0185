using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;

/// <summary>
/// Shows one of its child renderers at a time, picked by index in child order.
/// </summary>
public class RendererRadioList : PVMonoBehaviour
{
	#region Data (Consider as private)
	Renderer[] images = new Renderer[0];
	#endregion

	#region Monomethods
	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		images = GetComponentsInChildren<Renderer>(true);
	}
	#endregion

	#region Public methods
	/// <summary>
	/// Enables the renderer at index and disables the others; an index outside the list, such as
	/// -1, shows none.
	/// </summary>
	public void SetImage(int index)
	{
		for (int i = 0; i < images.Length; i++)
		{
			images[i].enabled = i == index;
		}
	}
	#endregion
}
