/*
 * Handles hurt the default way. On start, after base setup, it asks a Father component on the same
 * object, if there is one, to spawn its sons.
 */
using UnityEngine;

public class BaseFish : Fish
{
    protected new void Start()
    {
        base.Start();

        Father father = GetComponent<Father>();

        if (father)
        {
            father.SpawnSons();
        }
    }

    public override void Hurt(HurtMode hurtMode, float amount)
    {
        DefaultHurt(hurtMode, amount);
    }

    public override void Die(HurtMode deathMode)
    {
        base.Die(deathMode);
    }
}
