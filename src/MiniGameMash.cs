/*
 * A repair mini-game in which the engineer must alternate between two randomly chosen controller
 * buttons. StartRepair picks two different buttons, shows their sprites and sets how much each
 * correct press adds to the gauge for the problem's level. Update then accepts only the awaited
 * button, adds that amount and switches to the other button, until MiniGameRepair completes the
 * game at 100.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using InControl;

[System.Serializable]
public class ButtonController
{
    public Sprite _spriteButton;
    public InputControlType _buttonInput;
}

public class MiniGameMash : MiniGameRepair
{
    [SerializeField]
    private Animator _animatorRepair;

    [SerializeField]
    private Image _leftMash;
    [SerializeField]
    private Image _rightMash;
    [SerializeField]
    private float _scaleMash;

    [SerializeField]
    private List<ButtonController> _spritesButton = new List<ButtonController>();

    [SerializeField]
    private List<float> _mashByLevels = new List<float>();

    private bool _waitLeft = true;
    public bool WaitLeft
    {
        get
        {
            return _waitLeft;
        }
        set
        {
            // The awaited button's image is scaled up by _scaleMash and the other is reset to
            // normal size.
            _waitLeft = value;
            if (value)
            {
                _leftMash.transform.localScale = Vector3.one * _scaleMash;
                _rightMash.transform.localScale = Vector3.one;
            }
            else
            {
                _rightMash.transform.localScale = Vector3.one * _scaleMash;
                _leftMash.transform.localScale = Vector3.one;
            }
        }
    }

    ButtonController left;
    ButtonController right;

    float _valueByMash;

    public override void Update()
    {
        base.Update();

        if (isComplete)
        {
            return;
        }
        if (!isReady)
        {
            return;
        }

        // A press of the button that is not awaited does nothing, so mashing one button alone
        // never fills the gauge.
        if (WaitLeft)
        {
            if (SingletonCO<LocalInputManager>.Instance.Engineer.GetControl(left._buttonInput).WasPressed)
            {
                WaitLeft = false;
                JaugeFill += _valueByMash;
            }

        }
        else
        {
            if (SingletonCO<LocalInputManager>.Instance.Engineer.GetControl(right._buttonInput).WasPressed)
            {
                WaitLeft = true;
                JaugeFill += _valueByMash;
            }
        }
    }

    public override void StartRepair(SubPanelProblem problem)
    {
        base.StartRepair(problem);

        List<int> listButton = new List<int>();
        listButton.Add(0);
        listButton.Add(1);
        listButton.Add(2);
        listButton.Add(3);


        // Both picks use the integer Range, so randomLeft is 0 to 3 and the second draw takes one
        // of the three indices left, which keeps the two buttons different; _spritesButton needs
        // at least four entries.
        int randomLeft = Random.Range(0, 4);
        listButton.Remove(randomLeft);
        int randomRight = listButton[Random.Range(0, 3)];

        left = _spritesButton[randomLeft];
        right = _spritesButton[randomRight];

        _leftMash.sprite = left._spriteButton;
        _rightMash.sprite = right._spriteButton;

        // Through the property, so the left button, which is awaited first, is the enlarged one.
        WaitLeft = true;

        // levelProblem is read as 1-based. Example: 20 mashes set for level 2 give 5 per press, so
        // 20 correct presses reach 100.
        _valueByMash = (100f / _mashByLevels[problem.levelProblem - 1]); //100 = Jauge Max / MashByLevel
        Debug.Log("mini mash level " + (problem.levelProblem - 1) + " = " + _mashByLevels[problem.levelProblem - 1]);
    }
}
