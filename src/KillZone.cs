/*
 * A trigger zone that kills a player on entry, passing its key and a randomly chosen death sound
 * to Kill. SetGoogleKey builds the key from a base string and the zone's 2D position and renames
 * root to match. Validation checks root, the sound list and the base, makes any collider a
 * trigger, and moves the object to the Dangerous layer. Enable and Disable switch the collider
 * cached during validation, so they depend on validation having run.
 */
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.ExtensionMethods;
using RenvaTra.InCommon;

public class KillZone : TriggerZoneBase, IPlayerKiller
{
	Collider2D collider2d;
	[SerializeField] protected AudioClip[] playerDeathSounds;
	[SerializeField] Transform root;
	[SerializeField] string googleKeyBase;
	[SerializeField] string googleKey;

    public void SetGoogleKey()
    {
    	if (!string.IsNullOrEmpty(googleKeyBase))
    	{
    		// The key is the base, an underscore, and Vector2's string form of the position, so
    		// the key changes when the zone moves.
    		googleKey = string.Format("{0}_{1}", googleKeyBase, ((Vector2)transform.position).ToString() );
    		if (root != null)
    		{
    			root.gameObject.name = googleKey;
    		}
    	}
    }

    public string GetGoogleKey()
    {
    	return googleKey;
    }

    public GameObject GetGameObject()
    {
    	return gameObject;
    }

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		this.AssertNotNull(root, "root");

		// At least one death sound is needed, because OnEnter indexes into this array.
		base.AssertEqualsOrMore(1, playerDeathSounds.Length, "playerDeathSounds.Length");

		if (string.IsNullOrEmpty (googleKeyBase)) 
		{
			pResultHandler (new OperationResultMessage () {
				success = false,
				message = "No googleKeyBase assigned",
				source = this
			});
		}

		collider2d = this.GetElement<Collider2D>();

		if (collider2d != null)
		{
			collider2d.isTrigger = true;
		}

		// The layer is set only when the check passes, since NameToLayer returns -1 for an unknown
		// name.
		if (AssertLayerExists("Dangerous"))
		{
			gameObject.layer = LayerMask.NameToLayer("Dangerous");
			AssertIsLayer("Dangerous");
		}
	}

	public void Enable()
	{
		collider2d.enabled = true;
	}

	public void Disable()
	{
		collider2d.enabled = false;
	}

	protected override void OnEnter(PlayerController player)
	{
		base.OnEnter(player);

		// The integer Random.Range excludes its maximum, so the index runs from 0 to Length-1.
		// With an empty array it returns 0 and the else branch kills with no sound.
		var sfxIndex = Random.Range(0, playerDeathSounds.Length);

		if (sfxIndex < playerDeathSounds.Length)
		{
			player.Kill(GetGoogleKey(), playerDeathSounds[sfxIndex]);
		}
		else
		{
			Debug.LogWarning("KillZone tried to play audio index out of range");
			player.Kill(GetGoogleKey(), null);
		}
	}

	protected override void OnDrawGizmos()
	{
		// Disabled zones are not drawn.
		if (collider2d == null || !collider2d.enabled)
		{
			return;
		}

		Gizmos.color = new Color(1, 0, 0, 0.5f);
		Gizmos.matrix = transform.localToWorldMatrix;

		if (collider2d is BoxCollider2D)
		{
			var boxCollider = collider2d as BoxCollider2D;
			Gizmos.DrawCube(boxCollider.offset, boxCollider.size);
		}
		else if (collider2d is CircleCollider2D)
		{
			var circleCollider = collider2d as CircleCollider2D;
			Gizmos.DrawSphere(circleCollider.offset, circleCollider.radius);
		}
		else if (collider2d is PolygonCollider2D)
		{
			var polyCollider = collider2d as PolygonCollider2D;

			for (int i = 0; i < polyCollider.points.Length; i++)
			{
				// The modulo joins the last point back to the first, closing the outline.
				Gizmos.DrawLine(polyCollider.points[i], polyCollider.points[(i+1) % polyCollider.points.Length]);
			}
		}

		base.OnDrawGizmos();
	}
}
