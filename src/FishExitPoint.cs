using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Questo script serve da essere applicato sui fish exit point.
/// Questi punti controllano la spawn e il despawn dei pesci quando scappano fuori dallo schermo.
/// I pesci scelgono direttamente uno di questi punti per scappare
/// </summary>
public class FishExitPoint : MonoBehaviour
{
    /// <summary>
    /// Static; a point leaves it when destroyed, so a reloaded scene holds only its own points.
    /// </summary>
    static List<Transform> registeredPoints = new List<Transform>();
    public static List<Transform> RegisteredPoints => registeredPoints;
    public static int Count => registeredPoints.Count;

    private void Awake()
    {
        // Every exit point registers itself on Awake, before fish read the list.
        registeredPoints.Add(this.transform);
    }

    private void OnDestroy()
    {
        registeredPoints.Remove(this.transform);
    }
}
