/*
 * Applies the same curve sway as Floating, but relative to the current position, so other movement
 * of the object is kept.
 */
using UnityEngine;

public class FloatingV2 : MonoBehaviour
{
    public float speed = 1f;
    public float amplitude = 0.1f;
    public AnimationCurve floatCurve;

    int dir = 1;
    Vector3 oldStep = Vector3.zero;

    float alpha;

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

        // Removing last frame's displacement before adding the new one leaves only the sway delta
        // applied.
        transform.position = transform.position + newPos - oldStep;

        oldStep = newPos;
    }
}
