/*
 * Holds the local engineer's two currencies and routes the engineer's controller buttons every
 * frame. The right trigger toggles the attack panel, the bumpers or d-pad arrows browse problems
 * on the repair panel, and Action1 starts a repair. Browsing and repairs are refused while the
 * attack panel or a mini-game is open. MiniGameRepair sets and clears HasMiniGameOpen, and the
 * currency setters refresh their texts and raise OnUpdateMoney on each change.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class EngineerController : SingletonCO<EngineerController>
{
    [SerializeField]
    private string _kindOfUser;

    [SerializeField]
    private JaugeSpeed _jaugeSpeed;

    [SerializeField]
    private ModelViewer _modelViewer;
    [SerializeField]
    private AttackPanel _attackPanel;
    [SerializeField]
    private ReparatorPanel _reparatorPanel;

    [SerializeField]
    private Animator _rightArrow;
    [SerializeField]
    private Animator _leftArrow;

    private bool _r2Pressed = false;

    [SerializeField]
    private TextMeshProUGUI _boulonText;
    [SerializeField]
    private TextMeshProUGUI _keyText;

    private int _BoulonQuantity;
    public int BoulonQuantity
    {
        get
        {
            return _BoulonQuantity;
        }
        // Every assignment, including += and -=, rewrites the text and fires OnUpdateMoney, even
        // when the value is unchanged.
        set
        {
            _BoulonQuantity = value;
            _boulonText.text = value.ToString();
            EventManager.TriggerEvent("OnUpdateMoney");
        }
    }

    private int _KeyQuantity;
    public int KeyQuantity
    {
        get
        {
            return _KeyQuantity;
        }
        set
        {
            _KeyQuantity = value;
            _keyText.text = value.ToString();
            EventManager.TriggerEvent("OnUpdateMoney");
        }
    }

    public bool HasMiniGameOpen { get; set; }

    // Start is called before the first frame update
    void Start()
    {
        // Assigning through the setters shows 0 in both texts and raises the money event at start.
        KeyQuantity = 0;
        BoulonQuantity = 0;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateInputs();
    }

    private void UpdateInputs()
    {
        if (SingletonCO<LocalInputManager>.Instance.Engineer.RightTrigger.WasPressed)
        {
            OpenCloseAttackPanel();
        }
        else
        {
            // WasPressed holds only on the frame of a press, so the latch is cleared on the next
            // frame and each new press reaches the panel.
            _r2Pressed = false;
        }

        if (SingletonCO<LocalInputManager>.Instance.Engineer.LeftBumper.WasPressed || SingletonCO<LocalInputManager>.Instance.Engineer.DPadLeft.WasPressed)
        {
            PreviousProblem();
        }

        if (SingletonCO<LocalInputManager>.Instance.Engineer.RightBumper.WasPressed || SingletonCO<LocalInputManager>.Instance.Engineer.DPadRight.WasPressed)
        {
            NextProblem();
        }

        if (SingletonCO<LocalInputManager>.Instance.Engineer.Action1.WasPressed)
        {
            StartRepair();
        }
    }

    private void StartRepair()
    {
        // A repair starts only with no mini-game open and the attack panel closed.
        if (SingletonCO<AttackPanel>.Instance._isOpen || HasMiniGameOpen)
        {
            return;
        }

        _reparatorPanel.StartRepair();
    }

    private void OpenCloseAttackPanel()
    {
        if(_r2Pressed)
        {
            return;
        }

        Debug.Log("Click R2");
        _r2Pressed = true;

        _attackPanel.OpenClosePanel();
    }

    /// <summary>
    /// Browsing is blocked under the same conditions as StartRepair, so the arrows do not move
    /// while another panel takes the input.
    /// </summary>
    private void NextProblem()
    {
        if (SingletonCO<AttackPanel>.Instance._isOpen || HasMiniGameOpen)
        {
            return;
        }

        Debug.Log("Click R1");
        _reparatorPanel.NextVisuProblem();
        _rightArrow.SetTrigger("t_Bump");
    }

    private void PreviousProblem()
    {
        if (SingletonCO<AttackPanel>.Instance._isOpen || HasMiniGameOpen)
        {
            return;
        }

        Debug.Log("Click L1");
        _reparatorPanel.PreviousVisuProblem();
        _leftArrow.SetTrigger("t_Bump");
    }

    public void EarnBoulons(int quantity)
    {
        BoulonQuantity += quantity;
    }

    public void EarnKeys(int quantity)
    {
        KeyQuantity += quantity;
    }

    /// <summary>
    /// prices.x is subtracted from BoulonQuantity and prices.y from KeyQuantity, each as given;
    /// each line fires OnUpdateMoney once.
    /// </summary>
    public void SpentBoulonAndKeys(Vector2Int prices)
    {
        BoulonQuantity -= prices.x;
        KeyQuantity -= prices.y;
    }
}
