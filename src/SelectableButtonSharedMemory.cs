/*
 * Remembers the way back to the previously selected button and copies that link to a group of
 * linked buttons. When this button is entered by moving in a direction, it records the previous
 * button as its neighbour on the opposite side. It then writes that same neighbour into every
 * button listed for that side, so the whole group leads back to where navigation came from.
 */
using UnityEngine;

public class SelectableButtonSharedMemory : SelectableButton {

    [SerializeField]
    private SelectableButtonSharedMemory[] upSharedWith;

    [SerializeField]
    private SelectableButtonSharedMemory[] downSharedWith;

    [SerializeField]
    private SelectableButtonSharedMemory[] leftSharedWith;

    [SerializeField]
    private SelectableButtonSharedMemory[] rightSharedWith;

    /// <summary>
    /// For example, arriving from button A by moving Up sets neighbourDown to A on this button and
    /// on each button in downSharedWith.
    /// </summary>
    public override void Select( SelectableButton previous, Direction previousToNewDirection ) {
        base.Select(previous, previousToNewDirection);

        // With no previous button there is nothing to record, so the existing neighbours stay
        // unchanged.
        if( previous == null ) {
            return;
        }

        switch( previousToNewDirection ) {
            case Direction.Up:
                neighbourDown = previous;
                for( int i = 0; i < downSharedWith.Length; i++ ) {
                    downSharedWith[i].neighbourDown = neighbourDown;
                }
                break;
            case Direction.Down:
                neighbourUp = previous;
                for( int i = 0; i < upSharedWith.Length; i++ ) {
                    upSharedWith[i].neighbourUp = neighbourUp;
                }
                break;
            case Direction.Left:
                neighbourRight = previous;
                for( int i = 0; i < rightSharedWith.Length; i++ ) {
                    rightSharedWith[i].neighbourRight = neighbourRight;
                }
                break;
            case Direction.Right:
                neighbourLeft = previous;
                for( int i = 0; i < leftSharedWith.Length; i++ ) {
                    leftSharedWith[i].neighbourLeft = neighbourLeft;
                }
                break;
        }
    }
}
