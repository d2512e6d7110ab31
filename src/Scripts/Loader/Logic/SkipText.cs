/*
 * Blinks a skip hint by tweening its alpha between 0 and 1, one direction per second. The object
 * is destroyed after three fade-outs, or sooner on any mouse button release.
 */
using UnityEngine;
using System.Collections;

public class SkipText : MonoBehaviour
{
	#region PUBLIC_MEMBERS
   [SerializeField]
   private TweenAlpha _fadeTween;

	#endregion

	#region PRIVATE_MEMBERS


	private int _currentFadeCount;

	private float _duration = 1f;
	private int _fadeCount = 3;

	bool forward = true;

	#endregion

	#region UNITY_CALLBACKS

	// Use this for initialization
	void Start () 
	{
		_fadeTween.from = 0f;
		_fadeTween.to = 1f;
		_fadeTween.duration = _duration;

		StartCoroutine (startFade ());	
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonUp (0)) 
		{
			Destroy (gameObject);
		}
	}

	#endregion

	#region PUBLIC_METHODS

	#endregion

	#region PRIVATE_METHODS

	IEnumerator startFade()
	{
        _fadeTween.Play(forward);

        // Only fade-outs are counted: the calls go in, out (1), in, out (2), in, out (3), so the
        // object is destroyed six seconds after Start.
        if (!forward)
            _currentFadeCount += 1;

        forward = !forward;

		yield return new WaitForSeconds (_duration);

        if (_currentFadeCount == _fadeCount)
        {
            Destroy(gameObject);
        }
        else
        {
            StartCoroutine(startFade());
        }
	}

	#endregion
}
