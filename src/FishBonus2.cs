/*
 * Once hurt, attacks: each frame it translates along local z, faces its destination, and is placed
 * on a point that oscillates along z around transformp. Touching the player ends the attack. Hurt
 * and death go through the default handling.
 */
using UnityEngine;

public class FishBonus2 : Fish
{
    public Transform transformp;
    public float degress;
    public float radian;
    public float speedRotation;
    public float countrotation;
    public float radiusZ;
    private bool okAttack = true;
    private Vector3 dir = new Vector3(0, 0, 1);
    private Transform myTransform;

    [Header("Variables")]
    [SerializeField] private GameObject pesce;

    private Vector3 pos;

    protected override void Start()
    {
        base.Start();
        myTransform = GetComponent<Transform>();

        base.Start();
        okAttack = false;
        pos = transform.position;
    }

    protected override void Update()
    {
        base.Update();

        if (okAttack)
        {
            
            myTransform.Translate(dir * 4 * Time.deltaTime);
            MoveS();
        }
    }

    //Movimento utilizzato per raggiungere il giocatore/ entrambi da due parti
    void MoveS()
    {
        // The sound is requested every frame while the attack lasts.
        AudioManager._fishBonus2 = true;
        transform.LookAt(destination);

        degress += speedRotation * Time.deltaTime;
        // 0.017453292 is π/180, turning degrees into radians. From degress 0, speedRotation 90 and
        // radiusZ 2 give offsets of 2, 0, -2, 0 over four seconds.
        radian = degress * 0.017453292f;

        Vector3 offset = Vector3.zero;

        offset.z = Mathf.Cos(radian) * radiusZ;

        transform.position = transformp.position + offset;
    }

    protected override void OnTriggerEnter(Collider collision)
    {
        base.OnTriggerEnter(collision);

        if (collision.gameObject.CompareTag("Player"))
        {
            okAttack = false;
        }
    }

    public override void Hurt(HurtMode hurtMode, float amount)
    {
        // Every hurt, fatal or not, switches the attack on before the default handling.
        okAttack = true;

        DefaultHurt(hurtMode, amount);
    }

    public override void Die(HurtMode deathMode)
    {
        DefaultDie(deathMode);
    }
}
