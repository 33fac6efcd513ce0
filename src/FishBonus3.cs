using UnityEngine;

public class FishBonus3 : Fish
{
    [Header("After Charge Parameters")]
    [SerializeField] private float newLife  = 2;
    [SerializeField] private float newSpeed = 8; 
    [SerializeField] private float newDamage = 5;
    [SerializeField] private SwipeWeakness newSwipeWeakness;

    private float time;
    [SerializeField] private float timeDelta = 4;
    private bool iniTime;
    [SerializeField] private float distanceToTriggerCharge;

    public override void Hurt(HurtMode hurtMode, float amount)
    {
        DefaultHurt(hurtMode, amount);
    }

    protected void Update()
    {
        base.Update();

        // Once close enough to the destination the charge timer starts; it stops when it reaches
        // timeDelta.
        if(Vector3.Distance(transform.position,destination.transform.position) <= distanceToTriggerCharge)
        {
            iniTime = true;
        }

        if(iniTime && time < timeDelta)
        {
            Timer();
        }
    }

    private void Timer()
    {
       
        time += Time.deltaTime;

        if (time > timeDelta)
        {
            time = timeDelta;
            // After timeDelta seconds the stats switch once; time stays clamped at timeDelta, which
            // stops the timer.
            if (time == timeDelta)
            {
                // Equivalent to setting life to newLife.
                life += newLife - life;
                movementSpeed = newSpeed;
                damage = newDamage;
                swipeWeakness = newSwipeWeakness;
            }
        }
    }
}
