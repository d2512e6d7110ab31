/*
 * Number keys 1 to 4 jump to the loader, comics, runner game and main menu states. MainApp calls
 * this each frame only when Config.IsDevelop is set, and key-up fires once per release.
 */
using UnityEngine;

public class DebugInput
{
	public static void CheckUserInput()
	{
		if(Input.GetKeyUp(KeyCode.Alpha1)) 
		{
			MainApp.StateManager.ChangeApplicationState(Enumerators.ApplicationState.LOADER);
		}
		
		if(Input.GetKeyUp(KeyCode.Alpha2)) 
		{
			MainApp.StateManager.ChangeApplicationState(Enumerators.ApplicationState.COMICS);
		}
		
		if(Input.GetKeyUp(KeyCode.Alpha3)) 
		{
			MainApp.StateManager.ChangeApplicationState(Enumerators.ApplicationState.RUNNERGAME);
		}
		
		if(Input.GetKeyUp(KeyCode.Alpha4)) 
		{
			MainApp.StateManager.ChangeApplicationState(Enumerators.ApplicationState.MAIN_MENU);
		}
	}
}
