/*
 * Keeps the race roster and ranking. Each PlayerRace subscribes into a fixed four-slot array,
 * checked when the room fills, and into a list that is re-sorted by MergeValuesPosition whenever a
 * player passes a checkpoint or the finish line. It also collects the cars passed to
 * RegisterPlayer, so an attack on a Photon player can be routed to that player's car.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun.Demo.SlotRacer.Utils;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using Random = UnityEngine.Random;

public class RaceHandler : SingletonCO<RaceHandler>
{
    public BezierSpline Spline;
    public PlayerRace[] players;
    public List<PlayerRace> playersSorted = new List<PlayerRace>();
    public int TurnCounter;

    private List<BuddyController> _allBuddys = new List<BuddyController>(); //Buddys are cars

    void Start()
    {
        EventManager.StartListening("RoomIsFull", CheckPlayerSubscribtion);   
    }

    void Update()
    {
        
    }

    public void AttackPlayer(Player player)
    {
        foreach(BuddyController buddy in _allBuddys)
        {
            if(buddy.photonView.Owner.ActorNumber == player.ActorNumber)
            {
                // The RPC is sent to every client except this one, and only the first car owned by
                // that player is attacked.
                buddy.photonView.RPC("ReceiveAttack", RpcTarget.Others);
                return;
            }
        }
    }

    internal void SubscribeNewPlayer(PlayerRace player)
    {
        playersSorted.Add(player);

        // The first subscriber sizes the array to four slots when it holds fewer; later
        // subscribers fill the first empty slot, and a fifth finds none and is only added to
        // playersSorted.
        if (players.Length < 4)
        {
            players = new PlayerRace[4];
        }

        for (int i = 0; i < players.Length; i++)
        {
            if (players[i] == null)
            {
                players[i] = player;
                return;
            }
        }
    }

    internal void CheckPlayerSubscribtion()
    {
        bool numberPlayerIsCorrect = true;

        for (int i = 0; i < players.Length; i++)
        {
            if (players[i] == null)
            {
                numberPlayerIsCorrect = false;
                break;
            }
        }

        if (!numberPlayerIsCorrect)
        {
            Debug.LogError("Player's References missing in RaceHandler List");
        }
    }

    internal void CheckUpdateRacePositions(PlayerRace player, bool trigger)
    {
        //.... update
        for (int i = 0; i < playersSorted.Count; i++)
        {
            if (playersSorted[i].ActorNumber == player.ActorNumber)
            {
                if (trigger)
                {
                    playersSorted[i].TriggerNumber = player.TriggerNumber;
                }
                else
                {
                    playersSorted[i].CompleteLapsNumber = player.CompleteLapsNumber;
                    // TurnCounter keeps the highest lap count reached by any player.
                    if (TurnCounter < player.CompleteLapsNumber)
                    {
                        TurnCounter = player.CompleteLapsNumber;
                    }
                }
            }
        }

        playersSorted.Sort();

        //.. update positions
        for (int i = 0; i < playersSorted.Count; i++)
        {
            if (playersSorted[i] != null)
            {
                // After the ascending sort the leader is last, so the rank is Count minus index:
                // with 4 players, index 3 gets rank 1 and index 0 gets rank 4.
                playersSorted[i].UpdatePosition(playersSorted.Count - i);
            }
        }
    }

    internal void RegisterPlayer(BuddyController buddyController)
    {
        _allBuddys.Add(buddyController);
    }
}
