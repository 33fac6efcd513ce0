using UnityEngine;

/// <summary>
/// Keeps the first live instance and destroys the whole object of any later copy while that one
/// lives. Nothing is kept across scene loads, so a reloaded scene's instance takes over.
/// </summary>
public class SingletonSemiGod<T>: MonoBehaviour where T: MonoBehaviour
{
    private static T instance;
    public static T Instance => instance;

    protected virtual void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
