/*
 * RunnerCharacterController turns input into player actions raised through ChangePlayerAction. A
 * swipe reaching an eighth of the screen width on either axis becomes left, right, down or jump,
 * taken from the dominant axis. A right mouse button release on Windows, or an accelerometer spike
 * elsewhere, becomes ShakeScreen. Update must be called every frame, and BlockUser makes it ignore
 * input. After one swipe is reported no other swipe is reported until the button or finger is
 * released. A handler must be subscribed before Update runs, because the event is raised directly.
 */
using UnityEngine;

public class RunnerCharacterController
{
	public delegate void ChangePlayerActionDelegate(Enumerators.PlayerAction action);
	public event ChangePlayerActionDelegate ChangePlayerAction;

	private const float clickTimeInterval = 0.2f;

	private const float accelerometerUpdateInterval = 1.0f / 60.0f;
	private const float lowPassKernelWidthInSeconds = 1.0f;

	private Vector2 _startTouchPosition;
	private Vector2 _endTouchPosition;

	private float timeSinceLastClick;
	private int clickCount;

	private Vector3 acceleration;
	private Vector3 deltaAcceleration;

	public bool BlockUser;

	private float minimumTouchDelta = 50;
	private float shakeDetectionThreshold = 3f;
	/// <summary>
	/// The factor is (1/60) / 1 ≈ 0.0167, so the filtered value moves about 1.7% toward each
	/// sample. This acts as a slow average, and deltaAcceleration measures sudden change against
	/// it.
	/// </summary>
	private float lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
	private Vector3 lowPassValue = Vector3.zero;

	bool _waitingForFingerRelease;
	bool _mouseDown;

	public RunnerCharacterController()
	{
		lowPassValue = Input.acceleration;
		calculateTouchDelta();
	}

	private void calculateTouchDelta()
	{
		// Integer division truncates, so a width of 1080 gives 135 px and a width of 1001 gives
		// 125 px.
		minimumTouchDelta = Screen.width / 8;
	}

	public void Update()
	{
		if ( BlockUser )
		{
			return;
		}

		timeSinceLastClick += Time.deltaTime;
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer )
		{
			if ( Input.GetMouseButtonUp(1) )
			{
				ChangePlayerAction( Enumerators.PlayerAction.ShakeScreen );
			}
		}
		else
		{
			acceleration = Input.acceleration;
			
			lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
			deltaAcceleration = acceleration - lowPassValue;


			// This compares squared magnitude, so a shake needs a deviation of about 1.73 or more.
			if ( deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold )
			{
				ChangePlayerAction(Enumerators.PlayerAction.ShakeScreen);
			}
		}

		if ( Input.GetMouseButtonUp(0) )
		{
			 // Releasing clears the lock set after a recognized swipe, which allows the next
			 // swipe.
			 _waitingForFingerRelease = false;
		}
		
		if ( Input.GetMouseButtonDown(0) )
		{
			_startTouchPosition = getTouchPosition();
			_mouseDown = true;
		}
		
		// The gesture is checked every frame while held, so a swipe fires as soon as it crosses
		// the threshold instead of on release.
		if ( Input.GetMouseButton(0) && !_waitingForFingerRelease)
		{
			_endTouchPosition = getTouchPosition();
			checkTouchActivity();
		}
	}

	private void checkTouchActivity()
	{
		float deltaX = Mathf.Abs( _startTouchPosition.x  - _endTouchPosition.x );
		float deltaY = Mathf.Abs( _startTouchPosition.y - _endTouchPosition.y );


		if ( deltaX < minimumTouchDelta && deltaY < minimumTouchDelta )
		{
			return;
		}

		// A tie between the axes counts as vertical.
		if ( deltaX > deltaY )
		{
			if ( _startTouchPosition.x > _endTouchPosition.x ) // влево
			{
				ChangePlayerAction(Enumerators.PlayerAction.MoveLeft);
			}
			else 
			{
				ChangePlayerAction(Enumerators.PlayerAction.MoveRight);
			}
		}
		else
		{
			if ( _startTouchPosition.y > _endTouchPosition.y )  // вниз
			{
				ChangePlayerAction(Enumerators.PlayerAction.Down);
			}
			else  // вверх
			{
				ChangePlayerAction(Enumerators.PlayerAction.Jump);
			}
		}

		_waitingForFingerRelease = true;
	}

	private Vector3 getTouchPosition()
	{
		if ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
		{
			// On mobile the first touch is read, which assumes a touch is present whenever the
			// mouse-button checks report one.
			return Input.touches[0].position;
		}
		else
		{
			return Input.mousePosition;
		}
	}
}
