/*
 * Creates SectionsMaxCount faller sections up front and recycles them as the player advances, so
 * the list keeps that count, ordered from nearest to farthest.
 */
using System.Collections.Generic;
using Solvilor.UI;
using UnityEngine;

public class FallerSectionsManager
{
    #region PrivateMembers
    private List<FallerSection> _sections;

    private FallerSection _currentSection;

    private int _currentSectionIndex;
    #endregion

    #region PublicMembers
    #endregion

    #region ClassLifeCycles
    public FallerSectionsManager()
    {
        _sections = new List<FallerSection>();

        for (int i = 0; i < FallerConfig.SectionsMaxCount; i++)
        {
            _sections.Add(new FallerSection());
        }

        _currentSection = _sections[0];
    }
    #endregion

    #region API
    public void CheckCollision(float playerZ, int LineX, int LineY)
    {

    }

    private void nextSection()
    {
        _currentSectionIndex++;

        // On reaching the fifth slot, the front section is regenerated at the far end and the
        // index steps back to 3, which now names the same section.
        if (_currentSectionIndex >= 4)
        {
            swapSections();
            _currentSectionIndex--;
        }

        _currentSection = _sections[_currentSectionIndex];
    }

    private void swapSections()
    {
        FallerSection sec;

        sec = _sections[0];
        _sections.RemoveAt(0);

        sec.Destroy();
        sec.Generate();

        _sections.Add(sec);
    }
    #endregion
}
