/*
 * Keeps at most one popup open and stops game time while it is shown. OpenPopup instantiates the
 * popup under the GUI popup parent and wires up its completion event. The close handler then frees
 * the slot and sets the time scale back to 1.
 */
using UnityEngine;

public class PopupManager
{
	private PopupBase _currentPopup = null;

	public void OpenPopup(Enumerators.PopupType popupType, PopupCompleteDelegate OnComplete = null, object value = null, GameObject popupObject = null)
	{
		// With a popup already open, a request for the same type closes it, and a request for any
		// other type is dropped.
		if(_currentPopup != null)
		{
			if(_currentPopup.PopupType == popupType)
			{
				_currentPopup.Close();
			}
			
			return;
		}

		Time.timeScale = 0;
		
		if(popupObject == null)
		{
			_currentPopup = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetPopupPrefab(popupType), Vector3.zero, MainApp.Instance.GlobalGUIManager.PopupParent).GetComponent<PopupBase>();
		}
		else
		{
			_currentPopup = Utilites.CreateObject(popupObject, Vector3.zero, MainApp.Instance.GlobalGUIManager.PopupParent).GetComponent<PopupBase>();
		}
		
		_currentPopup.gameObject.SetActive(false);
		_currentPopup.PopupType = popupType;
		
		_currentPopup.transform.localScale = new Vector3(1, 1, 1);
		
		
		// add handling wthout set at prefab
		_currentPopup.OnComplete += popupClosedHander;
		_currentPopup.OnComplete += OnComplete;
		
		_currentPopup.Open(value);
	}
	
	public void CloseCurrentPopup()
	{
		if(_currentPopup != null)
		{
			_currentPopup.Close();
		}
	}
	
	public bool HasAnyPopup()
	{
		return _currentPopup != null;
	}
	
	public bool HasPopup(Enumerators.PopupType PopupType)
	{
		if (_currentPopup == null)
			return false;

		return (_currentPopup.PopupType == PopupType);
	}
	
	private void popupClosedHander(PopupBase sender, PopupCompleteEventArgs args)
	{
		// Detaches itself from the closed popup before freeing the slot.
		sender.OnComplete -= popupClosedHander;
		_currentPopup = null;
		Time.timeScale = 1;
	}
}
