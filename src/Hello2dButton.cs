/*
 * Relays tk2dUIItem up, down and click events to the public onUp, onDown and onClicked delegates.
 * The handlers are subscribed on enable and removed on disable, so a disabled button raises
 * nothing.
 */
using UnityEngine;
using System;
using RenvaTra.ProgrammableValidation;


[RequireComponent(typeof(tk2dUIItem))]
[RequireComponent(typeof(BoxCollider))]
public class Hello2dButton : PVMonoBehaviour
{
    #region Data (Consider as private)
	tk2dUIItem _uiItem;
	#endregion
	
	#region Data (Consider as public)

	public string label { get; set; }

	public System.Action onDown;
	public System.Action onUp;
	public System.Action onClicked;
	#endregion
	
	#region Monomethods
    protected override void OnValidation(RenvaTra.InCommon.OperationResultHandler pResultHandler)
    {
        
    }

	protected virtual void OnEnable()
	{
		_uiItem = GetComponent<tk2dUIItem>();
		_uiItem.OnUp += OnUp;
		_uiItem.OnDown += OnDown;
		_uiItem.OnClick += OnClicked;
	}

	protected virtual void OnDisable()
	{
		_uiItem.OnUp -= OnUp;
		_uiItem.OnDown -= OnDown;
		_uiItem.OnClick -= OnClicked;
	}

	protected virtual void OnUp()
	{
		if(onUp != null)
			onUp();
	}
	
	protected virtual void OnDown()
	{
		if(onDown != null)
			onDown();
	}
	
	protected virtual void OnClicked()
	{
		if(onClicked != null)
			onClicked();
	}

	/// <summary>
	/// Drops only the public listeners; the tk2dUIItem subscriptions stay in place while the button
	/// is enabled.
	/// </summary>
	public void ClearCallbacks()
	{
		onUp = null;
		onDown = null;
		onClicked = null;
	}

	#endregion
}
