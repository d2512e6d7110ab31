/*
 * Forwards a tap to OnClickFeed subscribers, passing itself, only while the component is enabled.
 */
using UnityEngine;

public delegate void ButtonCallbackDelegate(ButtonCallback sender);

public class ButtonCallback : MonoBehaviour
{
	public UILabel label;
	public UISprite sprite;

	public event ButtonCallbackDelegate OnClickFeed;

	// NGUI sends it on a tap
	private void OnClick()
	{
		if(enabled && OnClickFeed != null)
			OnClickFeed(this);
	}
}
