/*
 * Spawns a venom particle effect each time it is hurt. When it dies by a safe exit, it applies a
 * state to the player before the base death runs.
 */
using UnityEngine;

public class BallFish : BaseFish
{
    public StateData stateToApply;

    public ParticleSystem venomVFX;

    public override void Hurt(HurtMode hurtMode, float amount)
    {
        // The effect is spawned at the fish's current pose before the base hurt logic runs.
        Instantiate(venomVFX, transform.position, transform.rotation).Play();
        base.Hurt(hurtMode, amount);
    }

    public override void Die(HurtMode deathMode)
    {
        if (deathMode == HurtMode.SafeExit)
        {
            if (stateToApply)
            {
                gm.Player.SetState(stateToApply, false);
            }
            else
            {
                Debug.LogError(name + " - BallFish [Die]: Missing State To Apply reference.");
            }
        }

        base.Die(deathMode);
    }
}
