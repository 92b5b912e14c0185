/*
 * Draws the screen extents of the nearest tk2dCamera on this object or an ancestor as a magenta
 * rectangle gizmo in the editor. The camera is looked up once and then cached.
 */
using UnityEngine;
using RenvaTra.InCommon;

public class DrawViewBounds : MonoBehaviour
{
	tk2dCamera cam;
	public Color color = Color.magenta;

	void OnDrawGizmos()
	{
		// A failed lookup leaves cam null, so the search and its error log run again on every
		// gizmo pass.
		if( cam == null )
			cam = GetTk2dCamera();
		if( cam == null )
			return;
		float x = cam.ScreenExtents.width / 2;
		float y = cam.ScreenExtents.height / 2;
		float z = cam.transform.position.z;
		Vector3 p1 = cam.transform.position + new Vector3( -x, y, z );
        Vector3 p2 = cam.transform.position + new Vector3( x, y, z );
		Vector3 p3 = cam.transform.position + new Vector3( -x, -y, z );
		Vector3 p4 = cam.transform.position + new Vector3( x, -y, z );
		Gizmos.color = color;
		Gizmos.DrawLine( p1, p2 );
		Gizmos.DrawLine( p2, p4 );
		Gizmos.DrawLine( p4, p3 );
		Gizmos.DrawLine( p3, p1 );
	}
	
	tk2dCamera GetTk2dCamera()
	{
		// Walks from this transform up through its parents and returns the first tk2dCamera found.
		for( Transform t = this.transform; t != null; t = t.parent )
		{
			tk2dCamera c = t.GetComponent<tk2dCamera>();
			if( c != null )
				return c;
		}
		Debug.LogError("No tk2dCamera on or above " + this.transform.FullName() + " in hierarchy");
		return null;
	}
}
