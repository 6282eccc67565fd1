/*
 * Lets animation events invoke a configurable UnityEvent or destroy their own GameObject.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimEvent : MonoBehaviour
{
    public UnityEvent _event;

    public void LaunchAction()
    {
        _event?.Invoke();
    }

    public void AutoDestroy()
    {
        Destroy(gameObject);
    }
}
