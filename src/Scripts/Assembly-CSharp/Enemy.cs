/*
 * Enemy is an obstacle enemy tied to a section, and it can stay hidden until it is needed.
 * JumpOnPlayer shows it, plays an attack sound and reparents it. A spider clown goes under the
 * scene's "m_head" object with a fixed pose and animation, and any other type goes under the given
 * player transform. A coroutine then snaps non-spider enemies to the origin of their new parent.
 * GoAway removes the special effect tied to the enemy's type and then destroys the object.
 * JustJump moves the enemy three lane widths across x = 0, and both it and JumpOnPlayer rely on
 * the transform that Start caches.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour
{
    public int PassableLine;
    public bool InvisibleOnStart;
    /// <summary>
    /// Equals uses this as the enemy's identity, so two enemies match only on section number.
    /// </summary>
    public int SectionNumber;
    public Enumerators.SectionObstacleType enemyType;

    private Transform cachedTransform;
    private SpiderClown _spiderClown;

    private void Start()
    {
        cachedTransform = transform;
        if ( enemyType == Enumerators.SectionObstacleType.SpiderClown )
        {
            _spiderClown = GetComponent<SpiderClown>();
        }

        if ( InvisibleOnStart )
        {
            gameObject.SetActive(false);
        }
    }

    public void JumpOnPlayer(Transform playerTransform)
    {
        gameObject.SetActive(true);
        // Random.Range with integer arguments excludes the upper bound, so this yields 0 or 1 and
        // each attack sound has an even chance.
        MainApp.SoundManager.PlaySound((Random.Range(0, 2) == 0) ? Enumerators.SoundCode.AttackHeart1 : Enumerators.SoundCode.AttackHeart2);
        if ( enemyType == Enumerators.SectionObstacleType.SpiderClown )
        {
            MainApp.SoundManager.PlaySound(Enumerators.SoundCode.SpiderClownIn);
            // In this branch the playerTransform argument is ignored, and the spider sits on the
            // head object instead.
            cachedTransform.parent = SceneResourcesHolder.Instance.GetObject("m_head").transform;
            cachedTransform.localPosition = new Vector3(-0.0025f, 0.0025f, 0f);
            cachedTransform.localEulerAngles = new Vector3(300, 90f, 0f);
            cachedTransform.animation.Play("OnPlayer");
            // This stops the SpiderClown descent, so its Update only checks whether it is far
            // enough from the player to destroy itself.
            _spiderClown.ForceFinishDown();
        }
        else
        {
            cachedTransform.parent = playerTransform;
        }

        StartCoroutine(jumpOnPlayerRoutine());
    }

    public void JustJump()
    {
        Vector3 pos = cachedTransform.position;
        // Example: with LineWidth 0.0066666 the shift is about 0.02, so an enemy at x 0.0067 lands
        // near -0.0133. An enemy at exactly 0 moves to the positive side.
        if ( cachedTransform.position.x > 0 )
        {
            pos.x -= RunnerConfig.LineWidth * 3f;
        }
        else
        {
            pos.x += RunnerConfig.LineWidth * 3f;
        }

		StartCoroutine(jumpRoutine(pos));
    }

	/// <summary>
	/// The target is applied in one step with no interpolation, and the routine ends at once.
	/// </summary>
	private IEnumerator jumpRoutine(Vector3 positionTo)
	{
		cachedTransform.position = positionTo;
        yield break;
	}

    private IEnumerator jumpOnPlayerRoutine()
    {
        if ( enemyType == Enumerators.SectionObstacleType.SpiderClown )
        {
        }
        else
        {
            // Snapping to the parent's origin places the enemy exactly on the player. The spider
            // keeps the offset set in JumpOnPlayer.
            cachedTransform.localPosition = Vector3.zero;
        }
        
        yield break;
    }

    public void GoAway()
    {
        if (enemyType == Enumerators.SectionObstacleType.SpiderClown )
        {
            MainApp.SoundManager.PlaySound(Enumerators.SoundCode.SpiderClownOut);
            // Leaving removes the speed penalty, which is the lasting effect of a spider clown.
            SpecialEffectsActivityManager.Instance.DeleteEffect(Enumerators.SpecialEffectType.SpeedPenalty);
        }
        else if ( enemyType == Enumerators.SectionObstacleType.Fairies )
        {
            SpecialEffectsActivityManager.Instance.DeleteEffect(Enumerators.SpecialEffectType.HoneyDropDecrement);
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// otherEnemy must not be null, because it is dereferenced directly.
    /// </summary>
    public bool Equals(Enemy otherEnemy)
    {
        return otherEnemy.SectionNumber == SectionNumber;
    }
}
