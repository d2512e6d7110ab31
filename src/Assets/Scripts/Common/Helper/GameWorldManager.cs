using System.Xml.Serialization;
using UnityEngine;


/// <summary>
/// Start and Update are empty, so attaching this component does nothing.
/// </summary>
public class GameWorldManager: MonoBehaviour
{
    #region PUBLIC_MEMBERS

    #endregion

    #region PRIVATE_MEMBERS
    #endregion

    #region UNITY_CALLBACKS

    // Use this for initialization
    void Start()
    {
     
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    #endregion

    #region PUBLIC_METHODS

    #endregion

    #region PRIVATE_METHODS

    #endregion
}
