using System.Collections.Generic;
using UnityEngine;

public class ReparatorPanel : SingletonCO<ReparatorPanel>
{
    [SerializeField]
    private List<SubPanelProblem> _subPanelProblems = new List<SubPanelProblem>();

    private int _indexProblem;

    public List<SubPanelProblem> SubPanelProblems => _subPanelProblems;

    private SubPanelProblem CurrentProblem => _subPanelProblems[_indexProblem];

    void Start()
    {
        ShowProblem(0);
    }

    public void NextVisuProblem()
    {
        ShowProblem((_indexProblem + 1) % _subPanelProblems.Count);
    }

    public void PreviousVisuProblem()
    {
        ShowProblem((_indexProblem + _subPanelProblems.Count - 1) % _subPanelProblems.Count);
    }

    /// <summary>
    /// Starts the mini-game of the shown problem, which needs a level of 1 or more.
    /// </summary>
    public void StartRepair()
    {
        if (CurrentProblem.levelProblem < 1)
        {
            return;
        }

        CurrentProblem.gameObject.SetActive(false);
        CurrentProblem.MiniGame.StartRepair(CurrentProblem);
    }

    public void EndMiniGame()
    {
        CurrentProblem.MiniGame.gameObject.SetActive(false);
        ShowProblem(_indexProblem);
    }

    private void ShowProblem(int index)
    {
        _indexProblem = index;
        for (int i = 0; i < _subPanelProblems.Count; i++)
        {
            _subPanelProblems[i].gameObject.SetActive(i == index);
        }
    }
}
