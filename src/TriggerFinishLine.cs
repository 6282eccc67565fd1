/*
 * Finish-line trigger that asks any PlayerRace entering it to count a completed lap.
 */
using UnityEngine;

public class TriggerFinishLine : MonoBehaviour
{
    public void OnTriggerEnter(Collider other)
    {
        PlayerRace otherPlayer = other.transform.GetComponent<PlayerRace>();

        if(otherPlayer != null)
        {
            otherPlayer.TryFinishLaps();
        }
    }

}
