/*
 * ObstacleEnemyAction plays an obstacle's "Attack" animation once, when the player comes within a
 * z distance set by its type. The animation speed is scaled by the current total speed multiplier.
 * Burn marks the action as done, so the attack never plays afterwards.
 */
using UnityEngine;

public class ObstacleEnemyAction : MonoBehaviour 
{
	[SerializeField] private Enumerators.SectionObstacleType _enemyType;

	private Transform _playerTransform;
	private Transform _cachedTransform;

	bool _actionMade;
	float _actionDistance;

	void Start () 
	{
		_cachedTransform = transform;
		_playerTransform = SceneResourcesHolder.Instance.GetObject("RunnerPlayer").transform;
		// For any other type _actionDistance stays 0, so the attack plays only when the z values
		// are exactly equal.
		if ( _enemyType == Enumerators.SectionObstacleType.Jaw )
		{
			_actionDistance = 0.015f;
		}
		else if ( _enemyType == Enumerators.SectionObstacleType.Scarecrow )
		{
			_actionDistance = 0.025f;
		}
	}
	
	void Update () 
	{
		if ( _actionMade )
		{
			return;
		}

		// Only the z gap is measured, so the attack triggers whatever lane the player is in.
		float dist = Mathf.Abs(_cachedTransform.position.z - _playerTransform.position.z);
		if ( dist <= _actionDistance )
		{
			_actionMade = true;

			animation.Play("Attack");
			animation["Attack"].speed = RunnerConfig.TotalSpeedMultipliers;
		}
	}

	public void Burn()
	{
		_actionMade = true;
	}
}
