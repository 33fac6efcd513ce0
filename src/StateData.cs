/*
 * An asset holding one effect's type, optional duration, value and UI tint.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Data/State", fileName = "State-")]
public class StateData : ScriptableObject
{
    public State.Type type;
    public bool hasDuration;
    public float duration;
    public float effectValue;

    public Color activeColorShade = Color.clear;
}
