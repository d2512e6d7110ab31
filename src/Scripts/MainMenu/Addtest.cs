using UnityEngine;

public class AddTest : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
        // PluginsManager is initialised here, before TapForTapShowAdBlock is called.
        PluginsManager.Init();
        PluginsManager.TapForTapShowAdBlock();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
