/*
 * Base for repair mini-games: StartRepair opens the panel and marks a mini-game as open,
 * subclasses raise JaugeFill, and reaching 100 completes the game, repairs the problem and hands
 * control back to the repair panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniGameRepair : MonoBehaviour
{
    [SerializeField]
    private Animator _minigamePanelAnimator;

    private SubPanelProblem _panelProblem;

    [SerializeField]
    private Image _jauge;

    private float _jaugeFill = 0;
    public float JaugeFill
    {
        get
        {
            return _jaugeFill;
        }
        set
        {
            _jaugeFill = value;
            // Completion runs before the gauge image updates, and any later value of 100 or more
            // calls it again.
            if (_jaugeFill >= 100)
            {
                CompleteMiniGame();
            }
            _jauge.fillAmount = (_jaugeFill / 100);
        }
    }

    public bool isReady = false;
    public bool isComplete = false;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {

    }

    public virtual void StartRepair(SubPanelProblem problem)
    {
        _panelProblem = problem;

        gameObject.SetActive(true);
        JaugeFill = 0;
        isReady = true;
        isComplete = false;

        // While this is set, EngineerController ignores problem browsing and repairs, and
        // AttackPanel refuses to open.
        SingletonCO<EngineerController>.Instance.HasMiniGameOpen = true;
        _minigamePanelAnimator.SetBool("b_Off", false);
    }

    public virtual void CompleteMiniGame()
    {
        isComplete = true;
        _panelProblem.RepairComplete();
        SingletonCO<EngineerController>.Instance.HasMiniGameOpen = false;

        _minigamePanelAnimator.SetBool("b_Off", true);
        SingletonCO<ReparatorPanel>.Instance.EndMiniGame();
    }
}
