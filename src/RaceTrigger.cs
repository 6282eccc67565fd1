/*
 * A numbered checkpoint that reports its Number to any PlayerRace whose collider enters it.
 */
using UnityEngine;

public class RaceTrigger : MonoBehaviour
{
    public int Number;
    public void OnTriggerEnter(Collider other)
    {
        PlayerRace otherPlayer = other.transform.GetComponent<PlayerRace>();

        if (otherPlayer != null)
        {
            otherPlayer.TryIncreaseRaceTriggerNumber(Number);
        }

    }

}
