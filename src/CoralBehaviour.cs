/*
 * A fish that ignores every hurt and dies through the default death.
 */
using UnityEngine;

public class CoralBehaviour : Fish
{
    public override void Hurt(HurtMode hurtMode, float amount)
    {
    }

    public override void Die(HurtMode hurtMode)
    {
        DefaultDie(hurtMode);
    }
}
