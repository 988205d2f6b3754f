using UnityEngine;

/// <summary>
/// A MonoBehaviour singleton: the last one to wake is the one read as Singleton&lt;T&gt;.Instance.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; protected set; }

    protected virtual void Awake()
    {
        Instance = this as T;
    }
}
