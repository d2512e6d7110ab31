using UnityEngine;

public delegate void PopupButtonCallbackDelegate(PopupButtonCallback sender);

public class PopupButtonCallback : MonoBehaviour
{
	public event PopupButtonCallbackDelegate OnClickFeed;

	// NGUI sends it on a tap
	private void OnClick()
	{
		// As in ButtonCallback, a disabled component ignores taps.
		if(enabled && OnClickFeed != null)
			OnClickFeed(this);
	}
}
