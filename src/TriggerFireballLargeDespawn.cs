/*
 * Despawns any large fireball whose collider enters this object's trigger.
 */
using UnityEngine;

public class TriggerFireballLargeDespawn : MonoBehaviour 
{
	protected virtual void OnTriggerEnter2D(Collider2D other)
	{
		var fireball = other.GetComponent<FireballLarge>();

		if (fireball != null)
		{
			fireball.Despawn();
		}
	}
}
