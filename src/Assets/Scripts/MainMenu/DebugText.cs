/*
 * Shows a startup reminder on a UI label naming RunnerConfig.xml and the Application.dataPath
 * folder, where RunnerConfigParser looks for it on Windows.
 */
using UnityEngine;

public class DebugText: MonoBehaviour {
	#region PUBLIC_MEMBERS

	#endregion

	#region PRIVATE_MEMBERS

    [SerializeField]
    private UILabel label;

	#endregion

	#region UNITY_CALLBACKS

    void Start()
    {
        label.text = "Don't forget insert \"RunnerConfig.xml\" into " + Application.dataPath + " and reload the game!";    
    }

	void Update () {
	
	}

	#endregion

	#region PUBLIC_METHODS

	#endregion

	#region PRIVATE_METHODS

	#endregion

}
