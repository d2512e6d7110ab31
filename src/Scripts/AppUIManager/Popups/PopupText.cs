/*
 * Confirmation popup that shows the string passed to Open and closes with a Confirm result whose
 * value is true for OK and false for cancel.
 */
using UnityEngine;

public class PopupText : PopupBase
{
	public string Text;

	[SerializeField]
	private UILabel _label;
	[SerializeField]
	private PopupButtonCallback _ok;
	[SerializeField]
	private PopupButtonCallback _cancel;

	private PopupCompleteEventArgs _closeArgs;

	protected override void Init (object Value)
	{
		// Set in Init, so Open parks the popup at this nearer off-screen point.
		_positionOutOfScreen = new Vector3(0, 400, 0);
		transform.localScale = new Vector3(6, 6, 1);

		// A value that is not a string leaves the text null.
		Text = Value as string;
		_label.text = Text;
		_ok.OnClickFeed += buttonsHandler;
		_cancel.OnClickFeed += buttonsHandler;
	}

	protected override void DeInit ()
	{
		_ok.OnClickFeed -= buttonsHandler;
		_cancel.OnClickFeed -= buttonsHandler;
	}

	private void buttonsHandler(PopupButtonCallback sender)
	{
		if(sender == _ok)
		{
			_closeArgs = new PopupCompleteEventArgs(Enumerators.PopupReturnType.Confirm, true);
		}
		else 
		{
			_closeArgs = new PopupCompleteEventArgs(Enumerators.PopupReturnType.Confirm, false);
		}

		Close(this, _closeArgs);
	}
}
