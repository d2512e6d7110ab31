/*
 * Flies a projectile at a configured speed: with no target it moves along world forward and
 * destroys itself after two seconds of such flight; with a target it homes in, burns the target
 * once close enough and destroys itself.
 */
using UnityEngine;

public class FireBall : MonoBehaviour 
{
	public GameObject TargetObject;

	private float _flyAheadTime = 2f;

	void Update () 
	{
		if ( TargetObject == null )
		{
			transform.Translate(Vector3.forward * RunnerConfig.FireBallSpeed * Time.deltaTime, Space.World);

			_flyAheadTime -= Time.deltaTime;
			if ( _flyAheadTime <= 0 )
			{
				Destroy(gameObject);
			}
			return;
		}

		transform.position = Vector3.MoveTowards(transform.position, TargetObject.transform.position, RunnerConfig.FireBallSpeed * Time.deltaTime);

		if ( Vector3.Distance(transform.position, TargetObject.transform.position) <= RunnerConfig.FireBallAttachTargetDistance )
		{
			RunnerEffectManager.Instance.BurnObject(TargetObject.transform);
			Destroy(gameObject);
		}
	}
}
