/*
 * A trigger zone that asks the scene's music player to add a stem while a player is inside, and
 * withdraws the request on exit. The music player is found through the MainMusic tag only during
 * play-mode validation. If none is found, entering and leaving do nothing. RemoveStemRequest is
 * public, so the request can also be dropped from elsewhere.
 */
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;

public class TriggerMusicStemRequest : TriggerZoneBase, IStemRequest
{
	[SerializeField] int stem;

	MusicPlayer musicPlayer;
    BoxCollider2D boxCollider2d;
    [SerializeField] Color zoneColor = new Color(0, 0.5f, 0, 0.5f);

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		base.OnValidation(pResultHandler);

        boxCollider2d = this.GetElement<BoxCollider2D>();

        if (AssertLayerExists("PlayerTriggers"))
		{
			AssertIsLayer("PlayerTriggers");
		}

		// This uses whatever Collider2D is present, while only a BoxCollider2D is drawn as a
		// gizmo.
		GetComponent<Collider2D>().isTrigger = true;

		// The lookup is skipped in the editor, so musicPlayer stays unset outside play mode.
		if (Application.isPlaying)
		{
			var mainMusicObject = GameObject.FindGameObjectWithTag("MainMusic");

			if (mainMusicObject != null)
			{
				musicPlayer = mainMusicObject.GetComponent<MusicPlayer>();
			}
		}
	}

	protected override void OnEnter(PlayerController player)
	{
		base.OnEnter(player);

		if (musicPlayer != null)
		{
			musicPlayer.AddStemRequest(this, stem);
		}
	}

	protected override void OnExit(PlayerController player)
	{
		base.OnExit(player);

		RemoveStemRequest();
	}

	public void RemoveStemRequest()
	{
		if (musicPlayer != null)
		{
			musicPlayer.RemoveStemRequest(this, stem);
		}
	}

    protected override void OnDrawGizmos()
    {
        if (boxCollider2d == null)
        {
            return;
        }

        Gizmos.color = zoneColor;
        Gizmos.matrix = transform.localToWorldMatrix;

        Gizmos.DrawCube(boxCollider2d.offset, boxCollider2d.size);

        base.OnDrawGizmos();
    }
}
