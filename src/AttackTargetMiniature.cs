/*
 * One attack-target slot in AttackPanel: it shows the assigned player's car visual and sends the
 * attack on that player through RaceHandler.
 */
using Photon.Realtime;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AttackTargetMiniature : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> _visuals = new List<GameObject>();

    private Player _assignedPlayer;

    [SerializeField]
    private Animator _animator;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    internal void SetPlayer(Player player)
    {
        _assignedPlayer = player;

        // The indexCar custom property must hold an int that indexes into _visuals.
        int carIndex = (int)player.CustomProperties["indexCar"];
        _visuals[carIndex].SetActive(true);
    }

    public void AttackPlayer()
    {
        _animator.SetTrigger("t_Attack");
        SingletonCO<RaceHandler>.Instance.AttackPlayer(_assignedPlayer);
    }
}
