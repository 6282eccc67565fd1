/*
 * Lets the local engineer spend BoulonQuantity to attack another racer during the race.
 * EngineerController opens and closes the panel through OpenClosePanel when the right trigger is
 * pressed. While the panel is open, Update polls Action2 to Action4 and attacks the matching
 * target slot, which was filled at the end of the countdown. A successful attack costs
 * _priceAttackInBoulons, closes the panel and restarts a cooldown that Update refills and shows on
 * a gauge.
 */
using InControl;
using Photon.Realtime;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AttackPanel : SingletonCO<AttackPanel>
{
    [SerializeField]
    private List<AttackTargetMiniature> _attackedTargets = new List<AttackTargetMiniature>();

    [SerializeField]
    private Animator _panelAnimator;
    public bool _isOpen;

    [SerializeField]
    private Image _coolDownJauge;
    private float _coolDown;
    [SerializeField]
    private float _cooldownDuration;

    [SerializeField]
    private int _priceAttackInBoulons;
    [SerializeField]
    private RectTransform _attackerRoot;

    private void Start()
    {
        EventManager.StartListening("EndCountDown", InitPlayers);
        // Starting full lets the panel open in the first race frame.
        _coolDown = _cooldownDuration;
    }


    //At the end of the Countdown
    void InitPlayers()
    {
        // The other players fill the target slots in their PlayerList order, so Action2..4 reach
        // all three.
        int slot = 0;
        for (int i = 0; i < Photon.Pun.PhotonNetwork.PlayerList.Length; i++)
        {
            Player currentPlayer = Photon.Pun.PhotonNetwork.PlayerList[i];

            //If it's not me
            if (currentPlayer.ActorNumber != Photon.Pun.PhotonNetwork.LocalPlayer.ActorNumber)
            {
                // The list needs at least as many entries as there are other players, or this
                // index runs past its end.
                _attackedTargets[slot].gameObject.SetActive(true);
                _attackedTargets[slot].SetPlayer(currentPlayer);
                slot++;
            }
        }
    }

    public void OpenClosePanel()
    {
        if (SingletonCO<EngineerController>.Instance.HasMiniGameOpen || SingletonCO<GameDatas>.Instance.GamePhase != GameSituation.Racing)
        {
            return;
        }

        if (_coolDown < _cooldownDuration)
        {
            return;
        }

        // Only opening checks the balance; closing works even when BoulonQuantity has dropped
        // below the price.
        if (!_isOpen && SingletonCO<EngineerController>.Instance.BoulonQuantity < _priceAttackInBoulons)
        {
            _panelAnimator.SetTrigger("t_CannotOpen");
            return;
        }
        _isOpen = !_isOpen;
        _panelAnimator.SetBool("b_On", _isOpen);
    }

    void Update()
    {
        if (SingletonCO<GameDatas>.Instance.GamePhase != GameSituation.Racing)
        {
            return;
        }

        ReceiveInputAttack();

        // Example: with _cooldownDuration 10, the gauge goes from 0 to 1 over ten seconds of
        // racing after an attack.
        if (_coolDown < _cooldownDuration)
        {
            _coolDown += Time.deltaTime;
            _coolDownJauge.fillAmount = _coolDown / _cooldownDuration;
        }
    }

    private void ReceiveInputAttack()
    {
        if (!_isOpen)
        {
            return;
        }

        int answerChooice = -1;

        // Only one choice is taken per frame; if several buttons are pressed together, the earlier
        // branch wins.
        if (SingletonCO<LocalInputManager>.Instance.Engineer.Action2.WasPressed)
        {
            answerChooice = 0;
        }
        else if (SingletonCO<LocalInputManager>.Instance.Engineer.Action3.WasPressed)
        {
            answerChooice = 1;
        }
        else if (SingletonCO<LocalInputManager>.Instance.Engineer.Action4.WasPressed)
        {
            answerChooice = 2;
        }

        if (answerChooice < 0)
        {
            return;
        }

        // An inactive slot has no player in it, so the press is ignored and the panel stays open.
        if(_attackedTargets[answerChooice].gameObject.activeSelf)
        {
            _attackedTargets[answerChooice].AttackPlayer();
            SingletonCO<EngineerController>.Instance.SpentBoulonAndKeys(new Vector2Int(_priceAttackInBoulons, 0));
            // Closing comes before the cooldown reset because OpenClosePanel returns early while
            // _coolDown is below _cooldownDuration.
            OpenClosePanel();
            _coolDown = 0;
        }
    }
}
