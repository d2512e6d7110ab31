/*
 * ThousandEyes copies the player's x position every frame, so the object stays in the player's
 * lane. PlayerPassedThrough stops the following and destroys the object 2.5 s later. The player is
 * found once in Start by the object name "RunnerPlayer".
 */
using UnityEngine;
using System.Collections;

public class ThousandEyes : MonoBehaviour 
{
	private Transform _playerTransform;
	private Transform _thisTransform;
	
	private bool _isAlive;

	void Start () 
	{
		_thisTransform = transform;
		_playerTransform = GameObject.Find("RunnerPlayer").transform;
		_isAlive = true;
	}
	
	void Update () 
	{
		if ( _isAlive )
		{
			// Only x tracks the player, while y and z stay where the object was placed.
			_thisTransform.position = new Vector3(_playerTransform.position.x, _thisTransform.position.y, _thisTransform.position.z);
		}
	}
	
	public void PlayerPassedThrough()
	{
		_isAlive = false;
		StartCoroutine(waitAndDestroyRoutine());
	}
	
	private IEnumerator waitAndDestroyRoutine()
	{
		yield return new WaitForSeconds(2.5f);
		
		Destroy(gameObject);
	}
}
