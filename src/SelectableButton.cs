/*
 * Lets buttons be navigated in four directions through serialized neighbour links, passing over
 * buttons that are not currently selectable. SetNeighboursFrom fills those links from a set of
 * buttons by picking the nearest one that is exactly aligned on each axis, and uses
 * caller-supplied fallbacks where none is found. GetButtonInDirection and ThisOrNext call each
 * other to walk a chain of links, and a step counter ends the walk so that a loop of unselectable
 * buttons yields null. In the editor, OnDrawGizmos draws the links as arrows.
 */
using UnityEngine;

public class SelectableButton : DefaultButton {
	public enum Direction {
		Up, Down, Left, Right
	}
	
	[SerializeField]
	protected SelectableButton neighbourUp;
	[SerializeField]
	protected SelectableButton neighbourDown;
	[SerializeField]
	protected SelectableButton neighbourLeft;
	[SerializeField]
	protected SelectableButton neighbourRight;
	/// <summary>
	/// When false, directional navigation passes through this button to its own neighbour in the
	/// same direction instead of stopping here.
	/// </summary>
	protected bool currentlySelectable = true;

	public SelectableButton() {
	}

	/// <summary>
	/// Select and Deselect do nothing here; Select receives the previously selected button and the
	/// direction moved from it.
	/// </summary>
	public virtual void Select(SelectableButton previous,
		SelectableButton.Direction previousToNewDirection) {
	}

	public virtual void Deselect() {
	}

	/// <summary>
	/// Starts the walk at step count 0 and returns null when there is no link in that direction or
	/// the walk runs past MAX_STEPS.
	/// </summary>
	public SelectableButton GetButtonInDirection(SelectableButton.Direction direction) {
		return GetButtonInDirection(direction, 0);
	}

	/// <summary>
	/// ThisOrNext returns null once steps exceeds this, so at most 10 buttons are examined; a loop
	/// such as A to B to A of unselectable buttons ends with null instead of recursing forever.
	/// </summary>
	const int MAX_STEPS = 10;

	/// <summary>
	/// Each case follows one link and adds a step. A missing link ends the walk with null, so
	/// navigation never wraps unless the links themselves form a loop.
	/// </summary>
	private SelectableButton GetButtonInDirection(SelectableButton.Direction direction, int steps) {
		switch (direction) {
		case SelectableButton.Direction.Up:
			if (neighbourUp == null) {
				return null;
			}
			return neighbourUp.ThisOrNext(direction, steps + 1);
		case SelectableButton.Direction.Down:
			if (neighbourDown == null) {
				return null;
			}
			return neighbourDown.ThisOrNext(direction, steps + 1);
		case SelectableButton.Direction.Left:
			if (neighbourLeft == null) {
				return null;
			}
			return neighbourLeft.ThisOrNext(direction, steps + 1);
		case SelectableButton.Direction.Right:
			if (neighbourRight == null) {
				return null;
			}
			return neighbourRight.ThisOrNext(direction, steps + 1);
		}
		return null;
	}

	/// <summary>
	/// The step limit is checked before selectability, so even a selectable button past the limit
	/// is not returned. Otherwise an unselectable button forwards the walk through its own link in
	/// the same direction.
	/// </summary>
	SelectableButton ThisOrNext(Direction direction, int steps) {
		if (steps > MAX_STEPS)
			return null;
		if (currentlySelectable) {
			return this;
		}
		return GetButtonInDirection(direction, steps);
	}
	
	/// <summary>
	/// Clears all four links first so stale ones don't survive. Only buttons with exactly the same
	/// x (for up and down) or the same y (for left and right) are considered, so diagonally placed
	/// buttons are never linked.
	/// </summary>
	public void SetNeighboursFrom(SelectableButton[] buttons, SelectableButton fallbackUp, SelectableButton fallbackDown, SelectableButton fallbackLeft, SelectableButton fallbackRight) {
		neighbourUp = null;
		neighbourDown = null;
		neighbourLeft = null;
		neighbourRight = null;
		
		// These hold the best offset found so far: up and right keep the smallest positive
		// difference, down and left keep the negative difference closest to zero. For example,
		// with buttons at y+30 and y+10, up becomes the +10 one. The null checks make the starting
		// values irrelevant for the first match.
		float currentUpPriority = float.MaxValue;
		float currentDownPriority = float.MinValue;
		float currentLeftPriority = float.MinValue;
		float currentRightPriority = float.MaxValue;
		for (int i = 0; i < buttons.Length; i++) {
			SelectableButton otherButton = buttons[i];
			// A button at this button's own position would also never be linked, since with both
			// offsets zero neither branch of the y test matches.
			if (otherButton == this) {
				continue;
			}
			float xDiff = otherButton.transform.position.x - transform.position.x;
			float yDiff = otherButton.transform.position.y - transform.position.y;
			
			// Float equality is exact, so an offset as small as 0.001 on one axis excludes a
			// button from the other axis's directions.
			if (xDiff == 0f) {
				if (yDiff > 0f) {
					if (neighbourUp == null || currentUpPriority > yDiff) {
						neighbourUp = otherButton;
						currentUpPriority = yDiff;
					}
				}
				else if (yDiff < 0f) {
					if (neighbourDown == null || currentDownPriority < yDiff) {
						neighbourDown = otherButton;
						currentDownPriority = yDiff;
					}
				}
			}
			else if (yDiff == 0f) {
				if (xDiff > 0f) {
					if (neighbourRight == null || currentRightPriority > xDiff) {
						neighbourRight = otherButton;
						currentRightPriority = xDiff;
					}
				}
				else if (xDiff < 0f) {
					if (neighbourLeft == null || currentLeftPriority < xDiff) {
						neighbourLeft = otherButton;
						currentLeftPriority = xDiff;
					}
				}
			}
		} // end for each otherbutton
		// Fallbacks fill only directions where no aligned button was found; a null fallback leaves
		// that direction unlinked.
		if (neighbourUp == null) {
			neighbourUp = fallbackUp;
		}
		if (neighbourDown == null) {
			neighbourDown = fallbackDown;
		}
		if (neighbourLeft == null) {
			neighbourLeft = fallbackLeft;
		}
		if (neighbourRight == null) {
			neighbourRight = fallbackRight;
		}
	}
	
	/// <summary>
	/// Up and down arrows start 20 units to the right and left of the button, and left and right
	/// arrows start 20 units above and below it. A pair of opposite links between two buttons is
	/// therefore drawn side by side, white for up and left and yellow for down and right.
	/// </summary>
	void OnDrawGizmos() {
		if (neighbourUp != null) {
			DrawArrow.ForGizmo(transform.position + Vector3.right * 20f, neighbourUp.transform.position - transform.position, Color.white, 60, 20);
		}
		if (neighbourDown != null) {
			DrawArrow.ForGizmo(transform.position + Vector3.left * 20f, neighbourDown.transform.position - transform.position, Color.yellow, 60, 20);
		}
		if (neighbourLeft != null) {
			DrawArrow.ForGizmo(transform.position + Vector3.up * 20f, neighbourLeft.transform.position - transform.position, Color.white, 60, 20);
		}
		if (neighbourRight != null) {
			DrawArrow.ForGizmo(transform.position + Vector3.down * 20f, neighbourRight.transform.position - transform.position, Color.yellow, 60, 20);
		}
	}
}
