/*
 * One-shot mine. The first entry while armed hides the mine meshes, shows the Sprite child,
 * restarts its clip and gives the player a random death sound through EnterStaticTrap.
 * OnActivatedStart plays the explosion particles once and disarms the mine, and Update hides the
 * sprite renderer when the Explosion clip is not playing. Reset restores the meshes, stops the
 * particles and re-arms.
 */
using RenvaTra.InCommon;
using UnityEngine;

public class TrapMine : AbstractTrapStatic
{
    const string IDLE_STATE = "TrapIdle";
    const string ACTIVATED_STATE = "TrapActivate";

    ParticleSystem explosionParticles;

    Renderer spriteAnimatorRenderer;

    [SerializeField]
    tk2dSpriteAnimator spriteAnimator;
    [SerializeField]
    string googleKeyBase = "TrapMine";
    [SerializeField]
    string googleKey;

    [SerializeField] AudioClip[] playerDeathSounds;

    Renderer mainMeshRenderer;
    Renderer blinkyRenderer;
    EnvironmentMeshToggler meshToggler;

    bool isArmed = true;

    protected override void OnValidation(OperationResultHandler pResultHandler)
    {
        base.OnValidation(pResultHandler);

        mainMeshRenderer = GetElement<Renderer>("*/MainMesh");

        // The Mesh child supplies both the blinking renderer and the EnvironmentMeshToggler. Both
        // are switched off together in Activate and back on in Reset.
        blinkyRenderer = GetElement<Renderer>("*/Mesh");
        meshToggler = GetElement<EnvironmentMeshToggler>("*/Mesh");

        spriteAnimatorRenderer = GetElement<Renderer>("*/Sprite");
        spriteAnimator = GetElement<tk2dSpriteAnimator>("*/Sprite");

        AssertEqualsOrMore(1, playerDeathSounds.Length, "playerDeathSounds.Length");

        if (string.IsNullOrEmpty(googleKeyBase))
            pResultHandler(new OperationResultMessage() { success = false, message = "No googleKeyBase assigned", source = this });

        explosionParticles = GetElement<ParticleSystem>("*/Explode");
    }

    public override void SetGoogleKey()
    {
        if (!string.IsNullOrEmpty(googleKeyBase))
        {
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

    public override void Reset()
    {
        mainMeshRenderer.enabled = true;
        blinkyRenderer.enabled = true;
        meshToggler.enabled = true;

        explosionParticles.Stop();

        isArmed = true;
    }

    void Update()
    {
        // Runs every frame; the enabled test keeps it from writing the renderer again once it is
        // hidden.
        if (!spriteAnimator.IsPlaying("Explosion") && spriteAnimatorRenderer.enabled)
        {
            spriteAnimatorRenderer.enabled = false;
        }
    }

    public override void OnActivatedStart()
    {
        // Only the first call after Reset plays the particles.
        if (!isArmed)
            return;

        explosionParticles.Play();

        isArmed = false;
    }

    protected void Activate()
    {
        mainMeshRenderer.enabled = false;
        blinkyRenderer.enabled = false;
        meshToggler.enabled = false;

        spriteAnimatorRenderer.enabled = true;
        // Stop before Play restarts the clip from the beginning even if it was still playing.
        spriteAnimator.Stop();
        spriteAnimator.Play();
    }

    protected override void OnEnter(PlayerController player)
    {
        base.OnEnter(player);

        // Entry after the mine is disarmed does nothing beyond the base handling.
        if (isArmed)
        {
            Activate();

            int randAudio = Random.Range(0, playerDeathSounds.Length);

            if (randAudio < playerDeathSounds.Length)
                player.EnterStaticTrap(this, playerDeathSounds[randAudio]);
            else
            {
                Debug.LogWarning("Trap Mine tried to play audio index out of range");

                player.EnterStaticTrap(this, null);
            }
        }
    }
}
