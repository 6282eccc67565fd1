/*
 * Base for scene-wide single components, which other code reaches through the static Instance set
 * in Awake.
 */
using UnityEngine;

[DisallowMultipleComponent]
public abstract class SingletonCO<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T s_Instance;

    public static T Instance => s_Instance == null ? null : s_Instance;

    private T DestroyAndReturn()
    {
        Debug.LogError($"Please ensure there only one {typeof(T)}  "
            + "on scene destroying of this one " + gameObject + " by " + s_Instance.gameObject);
        Destroy(GetComponent<T>());
        return s_Instance;
    }

    /// <summary>
    /// The first instance to wake becomes Instance; any later one logs an error and removes its own
    /// component. Subclasses that override Awake must call it.
    /// </summary>
    protected virtual void Awake()
    {
        s_Instance = s_Instance != null
            ? DestroyAndReturn()
            : GetComponent<T>();
    }
}
