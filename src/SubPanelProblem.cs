using UnityEngine;

public class SubPanelProblem : MonoBehaviour
{
    // 0 when the car has no such problem; 1 and up index the mini-game's levels.
    public int levelProblem;

    [SerializeField]
    private int _maxLevel;

    [SerializeField]
    private MiniGameRepair _miniGame;

    public MiniGameRepair MiniGame => _miniGame;

    public void IncreaseLevel()
    {
        levelProblem = Mathf.Min(levelProblem + 1, _maxLevel);
    }

    public void RepairComplete()
    {
        levelProblem = 0;
    }
}
