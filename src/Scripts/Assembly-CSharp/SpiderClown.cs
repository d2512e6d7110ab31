/*
 * SpiderClown hangs above the track and drops on a web once the player is within two section
 * lengths in z. It starts at y 0.04 and descends at 0.05 per second times the speed multiplier
 * taken at activation. It draws its web from a point above its start down to just above itself,
 * and stops at y 0.007. Once the descent has ended, by reaching the bottom or through
 * ForceFinishDown, it destroys itself when it is more than three section lengths from the player
 * in z. WebLine must be assigned before Start.
 */
using UnityEngine;

public class SpiderClown : MonoBehaviour 
{
	private float _speed = 0.05f;
	private float _activateDistance = RunnerConfig.SectionLength * 2f;
	private float _startYPos = 0.04f;
	private float _endYPos = 0.007f;
	
	private bool _move;
	private bool _downFinished;
	
	private Transform _transform;
	private Transform _playerTransform;

	private Vector3 _webLineOffset = new Vector3(0f, 0.004f, 0f);
	
	internal LineRenderer WebLine;
	
	void Start () 
	{
		_playerTransform = SceneResourcesHolder.Instance.GetObject("RunnerPlayer").transform;
		_transform = transform;

		// Start overrides only the height, keeping x and z from placement.
		_transform.position = new Vector3(_transform.position.x, _startYPos, _transform.position.z);

		// The web's top end is fixed one unit above the start position. Only the lower end follows
		// the spider.
		WebLine.SetPosition(0, _transform.position + Vector3.up);
		WebLine.gameObject.SetActive(false);
	}

	public void ForceFinishDown()
	{
		_downFinished = true;
	}
	
	void Update () 
	{
		if (_downFinished)
		{
			if ( Mathf.Abs(_playerTransform.position.z - _transform.position.z) > RunnerConfig.SectionLength * 3f )
			{
				Destroy(gameObject);
			}
			
			return;
		}
		
		if ( !_move )
		{
			if ( Mathf.Abs(_playerTransform.position.z - _transform.position.z) < _activateDistance )
			{
				_move = true;
				// The multiplier is applied once, so later speed changes do not alter a descent in
				// progress. Example: at 1.5, the spider falls 0.075 per second and covers the
				// 0.033 drop in about 0.44 s.
				_speed *= RunnerConfig.TotalSpeedMultipliers;
				WebLine.gameObject.SetActive(true);
			}
		}
		
		if ( _move )
		{
            WebLine.SetPosition(1, _transform.position + _webLineOffset);
			
			// The bottom is checked before moving, so the last frame's step can carry the spider
			// slightly below _endYPos.
			if ( _transform.position.y <= _endYPos )
			{
				_downFinished = true;
			}
			
			_transform.Translate(Vector3.down * _speed * Time.deltaTime, Space.World);
		}
	}
}
