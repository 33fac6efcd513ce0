/*
 * Keeps the first instance as Instance across scene loads; any later instance destroys its own
 * GameObject.
 */
using UnityEngine;

public class SingletonAudio<T>: MonoBehaviour where T: MonoBehaviour
{
    private static T instance;
    public static T Instance => instance;

    public void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
