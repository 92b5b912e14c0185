/*
 * Pause menu view that binds four buttons and the level title, and lets directional input move a
 * selection marker across the buttons. The buttons array fixes their navigation order,
 * selectionIndex points into it, the left and right moves clamp at both ends without wrapping, and
 * GetSelectedButton returns the button under the marker. OnValidateView must run first, as it
 * fills the array and puts the marker on the first button.
 */
using UnityEngine;

public class ViewGamePause : View
{
	public DefaultButton buttonLevelSelect;
	public DefaultButton buttonResume;
	public DefaultButton buttonRestart;
	public DefaultButton buttonSwagStore;
	public tk2dTextMesh levelTitle;

	public Transform cursorStartLocation;

	private int selectionIndex;
	private DefaultButton[] buttons = new DefaultButton[4];
	private SelectionMarker selectionMarker;

	protected override void OnValidateView (RenvaTra.InCommon.OperationResultHandler pResultHandler)
	{
		cursorStartLocation = GetElement<Transform>("*/CursorStartLocation");

		selectionMarker = GetElement<SelectionMarker>("*/SelectionMarker");
		
		// The array order set here, not the field order, is the navigation order: resume is index
		// 3, the far end, though declared second.
		buttons[0] = buttonLevelSelect = GetElement<DefaultButton>("*/ButtonLevelSelect");
		buttons[1] = buttonRestart = GetElement<DefaultButton>("*/ButtonRestart");
		buttons[2] = buttonSwagStore = GetElement<DefaultButton>("*/ButtonSwagStore");
		buttons[3] = buttonResume = GetElement<DefaultButton>("*/ButtonResume");
		levelTitle = GetElement<tk2dTextMesh>("*/TextLevelTitle");

		selectionMarker.target = buttons[0].transform;
	}

	public void SetupPauseMenu(LevelObject levelObject)
	{
		// A level whose levelNumber is 7 shows the title "Level 7".
		levelTitle.text = string.Format("Level {0}", levelObject.levelNumber);
	}

	public void SelectionRight(){
		// Clamping means pressing right on index 3 (resume) stays on resume instead of wrapping to
		// level select.
		selectionIndex = Mathf.Clamp(selectionIndex + 1, 0, buttons.Length - 1);
		selectionMarker.target = buttons[selectionIndex].transform;

		Debug.Log("moved right, index now: " + selectionIndex);
	}

	public void SelectionLeft(){
		// Pressing left on index 0 stays at 0 for the same reason.
		selectionIndex = Mathf.Clamp(selectionIndex - 1, 0, buttons.Length - 1);
		selectionMarker.target = buttons[selectionIndex].transform;

		Debug.Log("moved left, index now: " + selectionIndex);
	}

	public DefaultButton GetSelectedButton(){


		return buttons[selectionIndex];
	}

	protected override void OnViewEnabled ()
	{
	}

	protected override void OnViewDisabled ()
	{
	}
}
