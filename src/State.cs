/*
 * Applies one player effect at a time for the GameManager, either timed or open-ended. Start
 * stores the StateData, tints and shows gm.activeEffect, and applies the effect. Update must be
 * called by the owner each frame: it counts the duration down while the game isn't paused and
 * calls Stop at zero, which hides the indicator and reverses the effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class State
{
    public enum Type
    {
        Unspecified,
        Stun,
        Regenerate,
        Immunity,
        AreaTouch,
        SlowFish
    }

    GameManager gm;
    StateData data;

    float duration;
    bool isActive;

    /// <summary>
    /// isActive stays false until Start receives data with hasDuration set.
    /// </summary>
    public State(GameManager gm)
    {
        this.gm = gm;

        if (!gm)
        {
            Debug.LogError("State [Awake]: GameManager not passed down correctly.");
        }

        isActive = false;
        duration = 0;
    }

    /// <summary>
    /// A running timed effect is reversed first, so effects such as SlowFish don't stack. At
    /// GlobalSpeed 1 with 0.5, a second start returns speed to 1 and then sets 0.5 again. An effect
    /// without a duration leaves isActive false, so it is not reversed here.
    /// </summary>
    public void Start(StateData data)
    {
        if (isActive)
        {
            EndEffect();
            isActive = false;
        }

        this.data = data;

        // Without hasDuration the effect stays applied, Update ignores it, and only Stop reverses
        // it.
        if (data.hasDuration)
        {
            duration = data.duration;
            isActive = true;
        }

        gm.activeEffect.GetComponent<Image>().color = data.activeColorShade;
        gm.activeEffect.SetActive(true);

        SetEffect();
    }

    public void Stop()
    {
        isActive = false;
        gm.activeEffect.SetActive(false);

        EndEffect();
    }

    public void Update()
    {
        if (!isActive)
        {
            return;
        }

        if (gm.Paused)
        {
            return;
        }

        duration -= Time.deltaTime;

        if (duration <= 0)
        {
            Stop();
        }
    }


    void SetEffect()
    {
        switch (data.type)
        {
            case Type.Unspecified:
                Debug.LogError("State [SetEffect]: The state is Unspecified.");
                break;
            case Type.Stun:
                gm.Player.Poison();
                break;
            // Regenerate heals once and has no matching case in EndEffect.
            case Type.Regenerate:
                gm.Player.Heal(data.effectValue);
                break;
            case Type.Immunity:
                gm.Player.godMode = true;
                gm.Player.SetImmortalDonut();
                break;
            case Type.AreaTouch:
                gm.Player.aoeTouch = true;
                break;
            // GlobalSpeed is scaled by effectValue here and divided back in EndEffect, so
            // effectValue must not be 0.
            case Type.SlowFish:
                gm.GlobalSpeed *= data.effectValue;
                break;
            default:
                break;
        }
    }

    void EndEffect()
    {
        switch (data.type)
        {
            case Type.Unspecified:
                Debug.LogError("State [SetEffect]: The state is Unspecified.");
                break;
            case Type.Stun:
                gm.Player.CurePoison();
                break;
            case Type.Immunity:
                gm.Player.godMode = false;
                gm.Player.RemoveImmortalDonut();
                break;
            case Type.AreaTouch:
                gm.Player.aoeTouch = false;
                break;
            case Type.SlowFish:
                gm.GlobalSpeed /= data.effectValue;
                break;
            default:
                break;
        }
    }

}
