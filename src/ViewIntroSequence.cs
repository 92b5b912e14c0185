/*
 * Finds the intro BeatSequence and the Intro transform, and in the editor draws magenta spheres
 * and connecting lines through the beat targets, plus a red sphere at the intro point.
 */
using UnityEngine;
using RenvaTra.InCommon;

public class ViewIntroSequence : View
{
		internal BeatSequence introBeatSequence;
		internal Transform intro;
		private float gizmoSize = 100f;

		protected override void OnValidateView (OperationResultHandler pResultHandler)
		{
				introBeatSequence = GetElement <BeatSequence> ();
				intro = GetElement <Transform> ("*/Intro");
		}

		protected override void OnViewEnabled ()
		{
		}

		protected override void OnViewDisabled ()
		{
		}

		#region debugging
		/// <summary>
		/// Element 0 gets a sphere whenever it has a target. Any later element gets its line and
		/// sphere only when both it and the element before it have targets, so a gap in the chain
		/// skips the next marker as well.
		/// </summary>
		void OnDrawGizmos ()
		{
				if (introBeatSequence != null && introBeatSequence.elements.Count > 0) {
						Gizmos.color = Color.magenta;
						if (introBeatSequence.elements [0].target != null) {
								Gizmos.DrawSphere (introBeatSequence.elements [0].target.position, gizmoSize);
						}
						for (int i = 1; i < introBeatSequence.elements.Count; i++) {
								if (introBeatSequence.elements [i].target != null) {
										if (introBeatSequence.elements [i - 1].target != null) {
												Gizmos.DrawLine (introBeatSequence.elements [i - 1].target.position, introBeatSequence.elements [i].target.position);
												Gizmos.DrawSphere (introBeatSequence.elements [i].target.position, gizmoSize);
										}
								}
						}
				}

				if (intro != null) {
						Gizmos.color = Color.red;
						Gizmos.DrawSphere (intro.position, gizmoSize);
				}
		}
		#endregion
}
