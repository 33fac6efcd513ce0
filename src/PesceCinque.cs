/*
 * Uses the default hurt and death, and on a safe exit also spawns an ink prefab at the position of
 * the object tagged PosInk.
 */
using UnityEngine;

public class PesceCinque : Fish
{
    [SerializeField]
    private GameObject inkPrefab;
    public override void Hurt(HurtMode hurtMode, float amount)
    {
        DefaultHurt(hurtMode, amount);
    }

    public override void Die(HurtMode hurtMode)
    {
        if (hurtMode == HurtMode.SafeExit)
        {
            // An object tagged PosInk must exist when the fish exits safely.
            Vector3 posInk = GameObject.FindGameObjectWithTag("PosInk").transform.position;
            Instantiate(inkPrefab, posInk, inkPrefab.transform.rotation);
        }

        DefaultDie(hurtMode);
    }

}
