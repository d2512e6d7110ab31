/*
 * Horizontal slider driven by touch or mouse. A press that raycasts onto the back collider latches
 * the drag, and each held frame and the release move the knob to the pointer's world x. Each move
 * reports a 0 to 1 value through OnValueChange. SetInitialValue must run before Start, which reads
 * the value once to place the knob.
 */
using UnityEngine;

public class MySlider : MonoBehaviour
{
	[SerializeField]
	protected Transform _sliderTransform;
	[SerializeField]
	protected BoxCollider _backCollider;

	protected Camera _rayCastCamera;

	protected bool _sliderBackTouch;

	protected float _leftLimitX;
	protected float _rightLimitX;

	protected float _initialVal;

	public delegate void SliderValueChanged(MySlider sender, float value);
	public event SliderValueChanged OnValueChange;
	
	protected void Start ()
	{
		if(_sliderTransform == null || _backCollider == null)
			Debug.LogError("MySlider: some [SerializeField] is null!");

		_leftLimitX = -1.7373f;
		_rightLimitX = 1.7373f;
		_rayCastCamera = MainApp.Instance.GlobalGUIManager.GUICamera;

		Vector3 initialPos = _sliderTransform.position;
		// Maps the 0 to 1 value onto the limits, e.g. 0.5 gives -1.7373 + 3.4746 * 0.5 = 0.
		initialPos.x = _leftLimitX + (_rightLimitX - _leftLimitX) * _initialVal;
		_sliderTransform.position = initialPos;
	}

	public void SetInitialValue(float val)
	{
		_initialVal = val;
	}
	
	protected void Update ()
	{
		if(Input.GetMouseButtonDown(0))
		{
			RaycastHit hit;
			Ray ray = _rayCastCamera.ScreenPointToRay(getTouchPosition());
			if(Physics.Raycast(ray, out hit))
			{
				if(hit.collider == _backCollider)
				{
					_sliderBackTouch = true;
				}
			}
		}

		if(Input.GetMouseButton(0))
		{
			if(_sliderBackTouch)
			{
				drag();
			}
		}

		if(Input.GetMouseButtonUp(0))
		{
			if(_sliderBackTouch)
			{
				drag();
			}
			// Cleared after the final drag, so a later press elsewhere does not move the knob.
			_sliderBackTouch = false;
		}
	}

	protected virtual void drag()
	{
		Vector3 touchPos = _rayCastCamera.ScreenToWorldPoint(getTouchPosition());
	
		// A pointer outside the limits leaves the knob where it was and sends no event.
		if(touchPos.x >= _leftLimitX &&  touchPos.x <= _rightLimitX)
		{
			Vector3 sliderPos = _sliderTransform.position;
			sliderPos.x = touchPos.x;
			_sliderTransform.position = sliderPos;
			notify();
		}
	}

	protected void notify()
	{
		if(OnValueChange != null)
			OnValueChange(this, (_sliderTransform.position.x - _leftLimitX)/(_rightLimitX - _leftLimitX));
	}

	protected Vector3 getTouchPosition()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return Input.touches[0].position;
		}
		else if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
		{
			return Input.mousePosition;
		}
		// Other platforms get a fixed point far off the left edge of the screen.
		return Vector3.left * 99999;
	}
}
