/*
 * Static fire trap that kills the player on contact. OnEnter plays the Activate animator state and
 * hands the player a randomly chosen death sound through EnterStaticTrap, and Reset returns the
 * animator to Idle. Validation collects the fire-loop sprite animators that Start sets to random
 * frames.
 */
using RenvaTra.InCommon;
using UnityEngine;

public class TrapFire : AbstractTrapStatic
{
    const string IDLE_STATE = "Idle";
    const string ACTIVATED_STATE = "Activate";

    Animator animator;

    tk2dSpriteAnimator[] spriteAnimators;

    [SerializeField]
    string googleKeyBase = "TrapFire";
    [SerializeField]
    string googleKey;

    [SerializeField] AudioClip[] playerDeathSounds;

    public int numberOfSpriteAnimators = 1;

    public override void SetGoogleKey()
    {
        if (!string.IsNullOrEmpty(googleKeyBase))
        {
            // The key joins googleKeyBase with the position cast to Vector2. Because z is dropped,
            // two traps that differ only in depth get the same key. The object is renamed to
            // match.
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
        if (string.IsNullOrEmpty(googleKeyBase))
            pResultHandler(new OperationResultMessage() { success = false, message = "No googleKeyBase assigned", source = this });

        // At least one clip is required, since OnEnter picks from this array.
        AssertEqualsOrMore(1, playerDeathSounds.Length, "playerDeathSounds.Length");

        animator = GetElement<Animator>();

        spriteAnimators = new tk2dSpriteAnimator[numberOfSpriteAnimators];

        for (int i = 1; i <= numberOfSpriteAnimators; i++)
        {
            spriteAnimators[i - 1] = GetElement<tk2dSpriteAnimator>(string.Format("*/FireLoop{0}", i));
        }
    }

    void Start()
    {
        for (int i = 1; i <= numberOfSpriteAnimators; i++)
        {
            // A random starting frame desynchronises the fire loops; any frame may be chosen.
            spriteAnimators[i - 1].PlayFromFrame(Random.Range(0, spriteAnimators[i - 1].CurrentClip.frames.Length));
        }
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
        // Replays Activate from its start on every entry, even if it is already playing.
        animator.CrossFade(ACTIVATED_STATE, 0f, 0, 0f);
    }

    protected override void OnEnter(PlayerController player)
    {
        base.OnEnter(player);

        Activate();

        // The int overload of Random.Range excludes its upper bound, so for a non-empty array the
        // index falls in 0 to Length - 1.
        int randAudio = Random.Range(0, playerDeathSounds.Length);

        if (randAudio < playerDeathSounds.Length)
            player.EnterStaticTrap(this, playerDeathSounds[randAudio]);
        else
        {
            Debug.LogWarning("Trap Fire tried to play audio index out of range");

            player.EnterStaticTrap(this, null);
        }
    }
}
