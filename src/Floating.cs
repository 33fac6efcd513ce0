/*
 * Sways the object along x: alpha moves between 0 and 1 at speed per second and turns around at
 * the ends, and the curve value times amplitude is added to the start position plus offset.
 */
using UnityEngine;

public class Floating : MonoBehaviour
{
    public float speed = 1f;
    public float amplitude = 0.1f;
    public AnimationCurve floatCurve;

    int dir = 1;
    Vector3 startPosition;
    [HideInInspector] public Vector3 offset = Vector3.zero;

    float alpha;

    public Vector3 StartPosition => startPosition;
    private void Start()
    {
        startPosition = transform.position;
        offset = Vector3.zero;
    }

    void Update()
    {
        alpha += Time.deltaTime * dir * speed;

        if (alpha >= 1f)
        {
            dir = -1;
        }
        else if (alpha <= 0f)
        {
            dir = 1;
        }

        Vector3 newPos = Vector3.right * floatCurve.Evaluate(alpha) * amplitude;

        // Position is rebuilt from startPosition every frame, so other movement is kept only if it
        // goes through offset.
        transform.position = startPosition + offset + newPos;
    }
}
