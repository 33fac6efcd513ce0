using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each instance adds its transform to a shared static list on Awake, so any code can reach all
/// entrance points through RegisteredPoints or Count.
/// </summary>
public class BossEntrancePoint : MonoBehaviour
{
    private static List<Transform> registeredPoints = new List<Transform>();

    public static List<Transform> RegisteredPoints
    {
        get
        {
            return registeredPoints;
        }
    }

    public static int Count
    {
        get 
        {
            return registeredPoints.Count;
        }
    }

    void Awake()
    {
        // A destroyed point leaves the list, so a reloaded scene holds only its own points.
        registeredPoints.Add(transform);
    }

    void OnDestroy()
    {
        registeredPoints.Remove(transform);
    }
}
