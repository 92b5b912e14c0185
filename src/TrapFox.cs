/*
 * Static fox trap. OnEnter plays the Activate animator state and passes the player to
 * EnterStaticTrap with a randomly picked death sound, and Reset returns the animator to Idle.
 */
using RenvaTra.InCommon;
using UnityEngine;

public class TrapFox : AbstractTrapStatic
{
    const string IDLE_STATE = "Idle";
    const string ACTIVATED_STATE = "Activate";

    Animator animator;

    [SerializeField]
    string googleKeyBase = "TrapFox";
    [SerializeField]
    string googleKey;

    [SerializeField] AudioClip[] playerDeathSounds;

    public override void SetGoogleKey()
    {
        if (!string.IsNullOrEmpty(googleKeyBase))
        {
            // The Vector2 cast drops z from the key, and the object takes the key as its name.
            googleKey = string.Format("{0}_{1}", googleKeyBase, (Vector2)gameObject.transform.position);
            name = googleKey;
        }
    }

    public override string GetGoogleKey()
    {
        return googleKey;
    }

    public override GameObject GetGameObject()
    {
        return gameObject;
    }

    protected override void OnValidation(OperationResultHandler pResultHandler)
    {
        // OnEnter indexes this array, so at least one sound is required.
        AssertEqualsOrMore(1, playerDeathSounds.Length, "playerDeathSounds.Length");

        if (string.IsNullOrEmpty(googleKeyBase))
            pResultHandler(new OperationResultMessage() { success = false, message = "No googleKeyBase assigned", source = this });

        animator = GetElement<Animator>();
    }

    public override void Reset()
    {
        animator.CrossFade(IDLE_STATE, 0f, 0, 0f);
    }

    public override void OnActivatedStart()
    {
    }

    protected void Activate()
    {
        // Crossfades only from Idle, so entering while the animator is in any other state leaves
        // it as it is.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName(IDLE_STATE))
            animator.CrossFade(ACTIVATED_STATE, 0f, 0, 0f);
    }

    protected override void OnEnter(PlayerController player)
    {
        base.OnEnter(player);

        Activate();

        // Random.Range with int bounds excludes the upper one, giving an index from 0 to Length -
        // 1 for a non-empty array.
        int randAudio = Random.Range(0, playerDeathSounds.Length);

        if (randAudio < playerDeathSounds.Length)
            player.EnterStaticTrap(this, playerDeathSounds[randAudio]);
        else
        {
            Debug.LogWarning("TrapFox tried to play audio index out of range");

            player.EnterStaticTrap(this, null);
        }
    }
}
