/*
 * Places one transform so it appears in one camera's view at the same viewport spot where another
 * transform appears in a second camera's view. The constructor takes both cameras and both
 * transforms, and ChangeSource swaps the tracked transform. Each Align call does one placement,
 * and only when all four references are set and both cameras share a projection mode.
 */
using UnityEngine;

public class MatchViewportPosition {
    private Camera cameraSelf;
    private Camera cameraMatch;

    private Transform moveTransform;
    private Transform sourceTransform;

    /// <summary>
    /// These are never changed, so all three axes are always copied.
    /// </summary>
    private bool matchX = true;
    private bool matchY = true;
    private bool matchZ = true;

    public MatchViewportPosition( Camera cameraSelf, Camera cameraMatch, Transform moveTransform, Transform sourceTransform ) {
        this.cameraSelf = cameraSelf;
        this.cameraMatch = cameraMatch;

        this.moveTransform = moveTransform;
        this.sourceTransform = sourceTransform;
    }

    public void ChangeSource( Transform sourceTransform ) {
        this.sourceTransform = sourceTransform;
    }

    /// <summary>
    /// Returns false at the first missing reference or when one camera is orthographic and the
    /// other isn't; writeWarnings is a local false, so these failures log nothing.
    /// </summary>
    private bool CheckValid() {
        bool writeWarnings = false;

        if ( cameraSelf == null ) {
            if ( writeWarnings ) {
                Debug.LogWarning( string.Format( "cameraSelf is null" ) );
            }
            return false;
        }

        if ( cameraMatch == null ) {
            if ( writeWarnings ) {
                Debug.LogWarning( string.Format( "cameraMatch is null" ) );
            }
            return false;
        }

        if ( moveTransform == null ) {
            if ( writeWarnings ) {
                Debug.LogWarning( string.Format( "moveTransform is null" ) );
            }
            return false;
        }

        if ( sourceTransform == null ) {
            if ( writeWarnings ) {
                Debug.LogWarning( string.Format( "matchTransform is null" ) );
            }
            return false;
        }

        if ( cameraSelf.orthographic != cameraMatch.orthographic ) {
            if ( writeWarnings ) {
               Debug.LogWarning( string.Format( "cameraSelf({0}) and cameraMatch({1}) have different projection modes. Not handled", cameraSelf.name, cameraMatch.name ) );
            }
            return false;
        }

        return true;
    }

	// Moves moveTransform so that it appears in cameraSelfs visual field
	// where sourceTransform apears in cameraMatchs visual field
    public void Align() {
        if ( !CheckValid() ) {
            return;
        }

        // The viewport point keeps in z the source's distance from cameraMatch, and
        // ViewportToWorldPoint treats that z as distance from cameraSelf. The moved object
        // therefore sits as far in front of cameraSelf as the source sits in front of cameraMatch.
        var viewportPostion = cameraMatch.WorldToViewportPoint( sourceTransform.position );
        var onScreenPosition = cameraSelf.ViewportToWorldPoint( viewportPostion );

        if ( !matchX ) {
            onScreenPosition.x = moveTransform.position.x;
        }
        if ( !matchY ) {
            onScreenPosition.y = moveTransform.position.y;
        }
        if ( !matchZ ) {
            onScreenPosition.z = moveTransform.position.z;
        }

        moveTransform.position = onScreenPosition;
    }   
}
