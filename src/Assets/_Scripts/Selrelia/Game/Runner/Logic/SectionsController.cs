/*
 * Keeps a rolling window of runner sections laid end to end along z, tracks the current one, and
 * answers fireball queries about obstacles ahead. NextSection advances the index and recycles the
 * front section to the far end once the index would reach 4. Obstacle queries mark hits by setting
 * ObstacleInfo.Type to None, which later queries treat as empty. While the tutorial is incomplete,
 * section changes also feed obstacle conditions to the TutorialController.
 */
using System;
using System.Collections.Generic;
using Solvilor.UI;
using UnityEngine;

public class SectionsController
{
    #region PrivateMembers
    private List<Section> _sections;

    private Section _currentSection;

    private int _currentSectionIndex;

    private TutorialController _tutorialController;
    #endregion

    #region PublicMembers
    #endregion

    #region ClassLifeCycles
    public SectionsController(TutorialController tutorialController)
    {
        _tutorialController = tutorialController;
        _sections = new List<Section>();

        _sections.Add(new Section(Vector3.zero));

        // Each section starts SectionLength further along z than the previous one, beginning at
        // the origin.
        for (int i = 1; i < RunnerConfig.SectionsMaxCount; i++)
        {
            _sections.Add(new Section(_sections[_sections.Count - 1].Position + Vector3.forward * RunnerConfig.SectionLength));
        }

        _currentSection = _sections[0];
    }
    #endregion

    #region Properties
    public List<Section> Sections
    {
        get
        {
            return _sections;
        }
    }
    #endregion

    #region API
    public Section GetCurrentSection()
    {
        return _sections[_currentSectionIndex];
    }

    public void NextSection()
    {
        tutorialCheckForAvoidObstacle();
        _currentSectionIndex++;

        if (_currentSectionIndex >= 4)
        {
            swapSections();
            _currentSectionIndex -= 1;
        }

        _currentSection = _sections[_currentSectionIndex];
        // Looks five sections past the new index, which is at most 3 here, so SectionsMaxCount
        // must be at least 9 while the tutorial runs.
        tutorialCheckForNextObstacle();
    }

    private void swapSections()
    {
        Section sec;

        sec = _sections[0];
        _sections.RemoveAt(0);

        sec.Destroy();
        // The recycled section is rebuilt just past the current last one, keeping the spacing
        // unbroken.
        sec.Generate(_sections[_sections.Count - 1].Position + Vector3.forward * RunnerConfig.SectionLength);

        _sections.Add(sec);
    }

    public List<GameObject> GetNearestObstacles()
    {
        ObstacleInfo[,] list = null;
        List<GameObject> objForDestroy = new List<GameObject>();

        // Scans RunnerConfig.ExterminatusDistance sections from the current one; the current index
        // plus that distance must not exceed the section count.
        for (int i = _currentSectionIndex; i < _currentSectionIndex + RunnerConfig.ExterminatusDistance; i++)
        {
            list = _sections[i].ObstacleInfoArr;
            foreach (var info in list)
            {
                if (info.Type == Enumerators.SectionObstacleType.None)
                    continue;
                foreach (var Destroyable in RunnerConfig.DestroyableByFireBallObstacles)
                {
                    if (info.Type == Destroyable)
                    {
                        // Clears every slot of this type in the whole section, not only this one,
                        // and collects the matched slot's object.
                        clearLinePassability(_sections[i].ObstacleInfoArr, info.Type);
                        objForDestroy.Add(info.Obstacle);
                    }
                }
            }
        }

        return objForDestroy;
    }

    public GameObject GetNearestObstacleOnLine(int line)
    {
        if (!MainApp.DataManager.PlayerStats.TutorialCompleted)
            return tutorialFireball(line);

        bool lowerObstacleBlock;
        bool higherObstacleBlock;

        for (int i = _currentSectionIndex; i < _sections.Count; i++)
        {
            // Checks rows 0 and 1 of the line. Despite the names, each flag is true when that row
            // is empty, and a section with both rows empty is skipped.
            lowerObstacleBlock = _sections[i].ObstacleInfoArr[0, line].Type == Enumerators.SectionObstacleType.None;
            higherObstacleBlock = _sections[i].ObstacleInfoArr[1, line].Type == Enumerators.SectionObstacleType.None;

            if (lowerObstacleBlock && higherObstacleBlock)
                continue;

            // The order of DestroyableByFireBallObstacles decides precedence, and within one type
            // row 0 wins over row 1. The first match is marked None and its object returned; with
            // no match the method returns null.
            foreach (var destroyable in RunnerConfig.DestroyableByFireBallObstacles)
            {
                if (_sections[i].ObstacleInfoArr[0, line].Type == destroyable || _sections[i].ObstacleInfoArr[1, line].Type == destroyable)
                {
                    foreach (var info in new[] { _sections[i].ObstacleInfoArr[0, line], _sections[i].ObstacleInfoArr[1, line] })
                    {
                        if (info.Type == destroyable)
                        {
                            info.Type = Enumerators.SectionObstacleType.None;

                            return info.Obstacle;
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Tutorial variant: returns the first row-0 obstacle of any type on the line, from the current
    /// section forward, marking it None, or null if there is none.
    /// </summary>
    private GameObject tutorialFireball(int line)
    {
        GameObject tmpObj =  null;

        for (int i = _currentSectionIndex; i < _sections.Count; i++)
        {
            if (_sections[i].ObstacleInfoArr[0, line].Type == Enumerators.SectionObstacleType.None)
                continue;

            if(_sections[i].ObstacleInfoArr[0, line].Type != Enumerators.SectionObstacleType.None)
            {
                tmpObj = _sections[i].ObstacleInfoArr[0, line].Obstacle;
                _sections[i].ObstacleInfoArr[0, line].Type = Enumerators.SectionObstacleType.None;
                break;
            }
        }

        return tmpObj;
    }

    /// <summary>
    /// Sets every slot of the given type in the array to None, across all rows and lines.
    /// </summary>
    private void clearLinePassability(ObstacleInfo[,] ObstacleInfoArr, Enumerators.SectionObstacleType _type)
    {
        for (int i = 0; i < ObstacleInfoArr.GetLength(0); i++)
        {
            for (int j = 0; j < ObstacleInfoArr.GetLength(1); j++)
            {
                if (ObstacleInfoArr[i, j].Type == _type)
                {
                    ObstacleInfoArr[i, j].Type = Enumerators.SectionObstacleType.None;
                }
            }
        }
    }

    public void OnCandle()
    {
        foreach(var sec in _sections)
        {
            sec.ClearAll();
        }
    }

    private void tutorialCheckForAvoidObstacle()
    {
        if (MainApp.DataManager.PlayerStats.TutorialCompleted)
        {
            return;
        }

        if (_sections[_currentSectionIndex].HasAnyObstacle())
        {
            _tutorialController.Update(Enumerators.TutorialCondition.AvoidObstacle);
        }
    }

    private void tutorialCheckForNextObstacle()
    {
        if (MainApp.DataManager.PlayerStats.TutorialCompleted)
        {
            return;
        }

        if (_sections[_currentSectionIndex + 5].HasAnyObstacle())
        {
            _tutorialController.Update(Enumerators.TutorialCondition.ObstacleAppear);
        }
    }
    #endregion
}
