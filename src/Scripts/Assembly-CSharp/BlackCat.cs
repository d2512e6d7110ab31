/*
 * Moves the cat sideways at a fixed speed once the player is within two section lengths along z.
 * Start places it at the edge opposite its direction. Update stops moving it once it reaches the
 * far edge, half a section width from the centre.
 */
using UnityEngine;

public class BlackCat : MonoBehaviour 
{
	public bool StartFromLeft;

	private float _speed = 0.02f;
	private float _activateDistance = RunnerConfig.SectionLength * 2f;
	private float _endX = RunnerConfig.SectionWidth / 2f;
	private float _direction;

	private Transform _transform;
	private Transform _playerTransform;

	void Start () 
	{
		_transform = transform;
		_playerTransform = SceneResourcesHolder.Instance.GetObject("RunnerPlayer").transform;

		_direction = StartFromLeft ? 1f : -1f;
		_transform.position = new Vector3(-_direction * _endX, _transform.position.y, _transform.position.z);
	}
	
	void Update () 
	{
		if ( Mathf.Abs(_playerTransform.position.z - _transform.position.z) > _activateDistance || _transform.position.x * _direction >= _endX )
		{
			return;
		}

		_transform.Translate(Vector3.right * _direction * _speed * RunnerConfig.TotalSpeedMultipliers * Time.deltaTime, Space.World);
	}
}
