/*
 * Tracks one networked player's progress along the track and their race rank. RaceTrigger and
 * TriggerFinishLine report passes, and this class counts consecutive checkpoints and laps into a
 * single MergeValuesPosition score. RaceHandler sorts all players by that score to assign
 * RacePosition.
 */
using System.Collections;
using Photon.Pun;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections.Generic;

public class PlayerRace : MonoBehaviourPun, System.IComparable<PlayerRace>
{
    public int ActorNumber;
    public bool IsLocal;
    public string Nickname;
    public string UserId;
    public bool IsMasterClient;

    public BuddyController car;

    public int CompleteLapsNumber;
    public int TriggerNumber;
    public float MergeValuesPosition;
    public int RacePosition;

    private void Awake()
    {
    }

    IEnumerator Start()
    {
        // Registration with RaceHandler happens before the owner fields below are filled in.
        yield return new WaitUntil(() => photonView != null);
        SingletonCO<RaceHandler>.Instance.SubscribeNewPlayer(this);
        
        IsLocal = photonView.IsMine;
        ActorNumber = photonView.Owner.ActorNumber;
        Nickname = photonView.Owner.NickName;
        UserId = photonView.Owner.UserId;
        IsMasterClient = photonView.Owner.IsMasterClient;
    }

    /// <summary>
    /// Replaces the referenced player with a new network instance of prefab, at the old player's
    /// position and rotation, or at the origin when player is null; the ref argument is updated to
    /// the new component.
    /// </summary>
    public static void RefreshInstance(ref PlayerRace player, PlayerRace prefab)
    {
        Vector3 position = Vector3.zero;
        Quaternion rotation = Quaternion.identity;

        if(player!=null)
        {
            position = player.transform.position;
            rotation = player.transform.rotation;
            PhotonNetwork.Destroy(player.gameObject);
        }

        player = PhotonNetwork.Instantiate(prefab.gameObject.name, position, rotation).GetComponent<PlayerRace>();

        Debug.LogError("Ajouter les composantes Car & Engineer quand elles seront codées");
    }

    public void TryIncreaseRaceTriggerNumber(int NextTriggerNumber)
    {
        // Only the next checkpoint in order counts: from TriggerNumber 4, trigger 5 advances it,
        // while 4, 6 or any lower number is ignored.
        if (NextTriggerNumber - TriggerNumber == 1)
        {
            TriggerNumber++;
            
            // Laps weigh 1 and checkpoints 0.01, so 2 laps and 15 checkpoints give 2.15; up to 66
            // checkpoints stay below the weight of one lap.
            MergeValuesPosition = CompleteLapsNumber + TriggerNumber * .01f; 
            SingletonCO<RaceHandler>.Instance.CheckUpdateRacePositions(this, true);
        }
    }

    public void TryFinishLaps()
    {
        // A lap counts only when TriggerNumber has reached 66; earlier crossings of the line are
        // ignored.
        if (TriggerNumber == 66)
        {
            TriggerNumber = 0;
            CompleteLapsNumber++;

            MergeValuesPosition = CompleteLapsNumber + TriggerNumber * .01f;
            SingletonCO<RaceHandler>.Instance.CheckUpdateRacePositions(this, false);
        }
    }

    public void UpdatePosition(int position)
    {
        RacePosition = position;
    }

    public int Compare(PlayerRace x, PlayerRace y)
    {
        if (x.MergeValuesPosition == y.MergeValuesPosition)
        {
            return 0;
        }
        else if (x.MergeValuesPosition > y.MergeValuesPosition)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Orders players by ascending MergeValuesPosition, the order List.Sort in RaceHandler uses,
    /// which puts the leader last.
    /// </summary>
    public int CompareTo(PlayerRace other)
    {
        if (this.MergeValuesPosition == other.MergeValuesPosition)
        {
            return 0;
        }
        else if (this.MergeValuesPosition > other.MergeValuesPosition)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }
}
