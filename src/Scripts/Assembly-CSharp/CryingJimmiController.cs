/*
 * Each instance adds itself to a static list and becomes the runner player manager's CryingJimmi.
 * Update tracks the z gap to the player. It opens the arms once the gap is within the configured
 * number of sections and triggers the obstacle action for its Line once the player reaches it. It
 * destroys itself three sections behind the player. OnDestroy undoes both registrations.
 */
using System.Collections.Generic;
using UnityEngine;

public class CryingJimmiController : MonoBehaviour
{
    private static List<CryingJimmiController> _jimmis = new List<CryingJimmiController>();

    public int Line;
    public bool StopAllActions;

    private RunnerPlayerManager _playerManager;
    private Transform _playerTransform;
    private bool _armsOpened;
    private bool _playerReached;

    void Awake()
    {
        _jimmis.Add(this);

        _playerManager = (MainApp.AppUIManager.currentScreen as RunnerGameUI).RunnerPlayerManager;
        // A newer instance replaces any earlier one as the manager's current Jimmi.
        _playerManager.CryingJimmi = this;
    }

    void Start()
    {
        _playerTransform = SceneResourcesHolder.Instance.GetObject("RunnerPlayer").transform;
    }

    void Update()
    {
        float distance = transform.position.z - _playerTransform.position.z;

        if (distance < -RunnerConfig.SectionLength * 3f)
        {
            Destroy(gameObject);
            return;
        }

        if (StopAllActions)
        {
            return;
        }

        if (!_armsOpened && distance <= RunnerConfig.CryingJimmyOpenArmsDistanceInTiles * RunnerConfig.SectionLength)
        {
            _armsOpened = true;
            animation.Play("OpenArms");
        }

        if (!_playerReached && distance <= 0)
        {
            _playerReached = true;
            _playerManager.DoObstacleAction(Enumerators.SectionObstacleType.CryingJimmi, Line);
        }
    }

    void OnDestroy()
    {
        _jimmis.Remove(this);

        // The manager's reference is cleared only when it still points to this instance.
        if (_playerManager.CryingJimmi == this)
        {
            _playerManager.CryingJimmi = null;
        }
    }

    public static void DestroyAllJimmis()
    {
        // A copy is walked, so removals made in OnDestroy cannot change the list during the loop.
        foreach (CryingJimmiController jimmi in _jimmis.ToArray())
        {
            Destroy(jimmi.gameObject);
        }
    }
}
