/*
 * Creates one empty container per section under the scene's "Sections" object and places it along
 * z. A static counter shared by every instance numbers and spaces the containers, so each
 * Generate, including one after Destroy, lands one SectionLength beyond the last one generated.
 */
using UnityEngine;

public class FallerSection
{
    #region PrivateMembers
    static int _generatedSectionsCount = 0;

    private Transform _SectionContainer;

    private GameObject[,] _obstacles;
    #endregion

    #region PublicMembers
    #endregion

    #region ClassLifeCycles
    public FallerSection()
    {
        _obstacles = new GameObject[FallerConfig.LineYCount, FallerConfig.LineXCount];

        Generate();
    }
    #endregion

    #region Properties
    public Vector3 Position
    {
        get
        {
            return _SectionContainer.position;
        }
    }
    #endregion

    #region API
    public void Generate()
    {
        _SectionContainer = new GameObject().transform;
        _SectionContainer.parent = SceneResourcesHolder.Instance.GetObject("Sections").transform;
        _SectionContainer.name = "Section: " + _generatedSectionsCount.ToString();
        // Example: with 12 sections built first at 0.02 spacing, they sit at 0 to 0.22, and the
        // next Generate goes to 0.24.
        _SectionContainer.position = Vector3.forward * FallerConfig.SectionLength * _generatedSectionsCount;

        _generatedSectionsCount++;
    }

    public void Destroy()
    {
        GameObject.Destroy(_SectionContainer.gameObject);
    }
    #endregion
}
