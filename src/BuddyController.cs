using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public class BuddyController : MonoBehaviourPun
{
    public Rigidbody _rigidbody;

    void Start()
    {
        SingletonCO<RaceHandler>.Instance.RegisterPlayer(this);

        if (photonView.IsMine)
        {
            SingletonCO<GameDatas>.Instance.LocalPlayer = this;
        }
    }

    /// <summary>
    /// Sent by the attacker's RaceHandler; only the client that owns this car raises one of its
    /// problems, picked at random, by one level.
    /// </summary>
    [PunRPC]
    public void ReceiveAttack()
    {
        if (!photonView.IsMine)
        {
            return;
        }

        List<SubPanelProblem> problems = SingletonCO<ReparatorPanel>.Instance.SubPanelProblems;
        problems[Random.Range(0, problems.Count)].IncreaseLevel();
    }
}
