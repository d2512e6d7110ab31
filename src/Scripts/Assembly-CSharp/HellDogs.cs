/*
 * HellDogs places the dogs behind the player. Starting 1.5 s after Start, Update puts them every
 * frame at the player's z minus _currentDistance, on x = 0 and at _currentHeight. The gap is
 * changed by coroutines started by name, so the public Move methods and OnCandleBonus can stop and
 * restart them with string StopCoroutine calls. When a change ends at zero distance,
 * OnDogsCatchGirl is raised. Jump drives an arc on _currentHeight from how far the dogs have moved
 * in z. A looping run sound starts in Start and is stopped in OnDestroy, and PlayerTransform must
 * be assigned before Update first reads it.
 */
using UnityEngine;
using System.Collections;


public class HellDogs : MonoBehaviour 
{
	float _changeDistanceTime = 2f;
	float _jumpHeight = 0.011f;

	internal delegate void OnDogsCatchGirlDelegate();
	internal event OnDogsCatchGirlDelegate OnDogsCatchGirl;

	internal Transform PlayerTransform;

	Transform _transform;
	Vector3 tempVector;
	float _currentDistance;
	float _currentHeight;
	bool _isActive;
	float _jumpLength;
    AudioSource _sound;
    float _volumeOnAppear;
    float _volumeTo;
	bool _catchGirl;

	void Start () 
	{
        _volumeOnAppear = MainApp.DataManager.PlayerStats.SoundVolume;
        _volumeTo = _volumeOnAppear;
        _sound = MainApp.SoundManager.PlaySoundLoop(Enumerators.SoundCode.WolfRun, -1f);

		_transform = transform;
		// Iterating a Transform visits its direct children. Each child's animation starts after
		// its own random delay of up to 1.5 s, so the dogs do not move in step.
		foreach (Transform t in _transform)
		{
			StartCoroutine(enableAnim(t.animation));
		}

		_currentDistance = RunnerConfig.HellDogsDistance;

		Invoke("enable", 1.5f);
	}

	void Update () 
	{
        if (!_isActive)
        {
            return;
        }

        tempVector = PlayerTransform.position;
		// Example: if the player is at z 1.00 and the distance is 0.02, the dogs are placed at z
		// 0.98.
		tempVector.z -= _currentDistance;
		tempVector.x = 0f;
		tempVector.y = _currentHeight;
        _transform.position = tempVector;
	}

	void enable()
	{
		_isActive = true;
	}

	IEnumerator enableAnim(Animation anim)
	{
		yield return new WaitForSeconds(Random.Range(0f, 1.5f));
		anim.Play();
	}

	public void Jump(float jumpLength, float playerSpeed)
	{
		// The arc spans 1.2 times the player's jump length. The delay is the time the player needs
		// to cover that length, for example 0.03 / 0.04 = 0.75 s.
		_jumpLength = jumpLength * 1.2f;
        // Stopping the running jump first means a new Jump restarts the arc instead of running two
        // arcs against each other.
        StopCoroutine("jump");
		StartCoroutine("jump", jumpLength / playerSpeed);
	}

	public void MoveToFullDistance()
	{
        StopCoroutine("make4Growl");
		StopCoroutine("changeDistanceWaitAndCatch");
		StopCoroutine("changeDistance");
		_catchGirl = false;
		StartCoroutine("changeDistance", RunnerConfig.HellDogsDistance);
	}

	public void MoveToHalfDistance()
	{
		_catchGirl = false;
		StartCoroutine("make4Growl");
		StopCoroutine("changeDistance");
		// This reaches half the distance, waits TimeBeforeDogsCatchGirl seconds and then calls
		// MoveToGirl, unless a later call stops it by name.
		StartCoroutine("changeDistanceWaitAndCatch", RunnerConfig.HellDogsDistance * 0.5f);
	}

	public void MoveToGirl()
	{
		_catchGirl = true;
		StopCoroutine("changeDistanceWaitAndCatch");
		StopCoroutine("changeDistance");
		StartCoroutine("changeDistance", 0);
		StartCoroutine("make4Growl");
	}

	IEnumerator changeDistance(float valueTo)
	{
		// The exact comparison means a call for 0 when the dogs are already at 0 returns without
		// raising OnDogsCatchGirl.
		if ( valueTo == _currentDistance )
		{
			yield break;
		}

		// The change is split into 30 equal steps over _changeDistanceTime, about 0.067 s each.
		// Example: going from 0.02 to 0.01 changes the distance by -0.000333 per step.
		float increment = Mathf.Abs(valueTo - _currentDistance) / 30f;
		increment *= (_currentDistance < valueTo) ? 1 : -1;

		for (int i = 0; i < 30; i++) 
		{
			_currentDistance += increment;
			yield return new WaitForSeconds(_changeDistanceTime / 30f);
		}

		// Setting the exact target removes the float drift left by adding the step 30 times.
		_currentDistance = valueTo;

		if ( valueTo == 0 && OnDogsCatchGirl != null )
		{
			OnDogsCatchGirl();
		}
	}

	IEnumerator changeDistanceWaitAndCatch(float valueTo)
	{
		// Yielding on the nested coroutine waits for it to finish. Because it is started by name,
		// a StopCoroutine("changeDistance") elsewhere also cuts it short.
		yield return StartCoroutine("changeDistance", valueTo);
		yield return new WaitForSeconds(RunnerConfig.TimeBeforeDogsCatchGirl);

		MoveToGirl();
	}
	IEnumerator jump(float wait)
	{
		yield return new WaitForSeconds(wait);

		float startZ = _transform.position.z;
		float k = 0f;
		// k is the fraction of _jumpLength covered in z since the arc began, and the height
		// follows _jumpHeight * sin(πk). Example: with _jumpLength 0.036, after 0.018 of travel k
		// is 0.5 and the height peaks at 0.011. The loop ends once k leaves the range 0 to 1.
		while(k >= 0f && k < 1f)
		{
			yield return new WaitForEndOfFrame();
			k = (_transform.position.z - startZ) / _jumpLength;
			_currentHeight = _jumpHeight * Mathf.Sin(Mathf.PI * k);
		}
	}

	IEnumerator make4Growl()
	{
		// The growl plays one frame after the call.
		yield return null;
		MainApp.SoundManager.PlaySound(Enumerators.SoundCode.WolfGrawl1);
	}

	public void OnCandleBonus()
	{
        StopCoroutine("make4Growl");
		StopCoroutine("changeDistanceWaitAndCatch");
		StopCoroutine("changeDistance");
		// A candle sends the dogs to five times the normal gap (0.1) and cancels any pending catch
		// or growl.
		StartCoroutine("changeDistance", RunnerConfig.HellDogsDistance * 5f);
	}

    void OnDestroy()
    {
        if (_sound != null)
        {
            MainApp.SoundManager.StopLoop(_sound);
        }
    }

	public void MuteSound()
	{
		if ( _sound != null )
		{
			_sound.Pause();
		}
    }

	public void PlaySound()
	{
		if (_sound != null)
		{
			_sound.Play();
		}
	}
}
