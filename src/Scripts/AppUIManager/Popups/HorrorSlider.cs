/*
 * Turns the base slider into a two-position switch: a drag inside the limits snaps the knob to the
 * nearer end, so notify reports only 0 or 1.
 */
using UnityEngine;

public class HorrorSlider : MySlider
{
	protected override void drag ()
	{
		Vector3 touchPos = _rayCastCamera.ScreenToWorldPoint(getTouchPosition());
		
		if(touchPos.x >= _leftLimitX &&  touchPos.x <= _rightLimitX)
		{
			Vector3 sliderPos = _sliderTransform.position;
			// Example: a touch at x = -0.5 gives (-0.5 + 1.7373) / 3.4746 ≈ 0.36, which is below
			// 0.5, so the knob snaps to the left end.
			sliderPos.x = (touchPos.x - _leftLimitX) / (_rightLimitX - _leftLimitX) < 0.5f ? _leftLimitX : _rightLimitX;
			_sliderTransform.position = sliderPos;
			notify();
		}
	}
}
