/*
 * Fish that ignores swipe pushes, heads to a point created ahead of the origin, and sways sideways
 * along a curve that speeds up with the global speed. Its Hurt never reduces life: the first hurt
 * before it hits the player only turns it to chase the player.
 */
using UnityEngine;

public class MoonFish : Fish
{
    private GameObject dest;

    public GameObject mesh;

    private bool angry = false;

    public float moveDistance = 10;

    public float curveSpeed = 1;
    public float curveAmplitude = 1;

    private int dir = 1;

    public AnimationCurve movementCurve;

    private float alpha;

    private void Start()
    {
        if(!dest)
        {
            dest = new GameObject("Moon Fish Destination");
            // The new object starts at the world origin, so the destination is (0, 1.5,
            // moveDistance) in world space.
            dest.transform.position = dest.transform.position + new Vector3(0, 1.5f, moveDistance);
        }
        destination = dest.transform;

        alpha = 0;
    }

    protected void Update()
    {
        // Zeroing the intensity before the base movement cancels any swipe push.
        swipeForce.intensity = 0;

        base.Update();

        if(alpha >= 1)
        {
            dir = -1;
        }
        else if (alpha <= 0)
        {
            dir = 1;
        }

        // alpha moves between 0 and 1, turning around at the ends; at curveSpeed 1 and GlobalSpeed
        // 2 a full sweep takes half a second.
        alpha += dir * Time.deltaTime * curveSpeed * gm.GlobalSpeed;

        transform.position += Vector3.right * dir * movementCurve.Evaluate(alpha) * curveAmplitude * Time.deltaTime;
    }

    public override void Die(HurtMode deathMode)
    {
        base.Die(deathMode);
    }

    public override void Hurt(HurtMode hurtMode, float amount)
    {
        // Only the first hurt counts, and only if the fish has not already hit the player.
        if(!hittedPlayer && !angry)
        {
            angry = true;

            destination = gm.Player.transform;

            mesh.transform.rotation = Quaternion.Euler(0, -90, 0);
        }
    }
}
