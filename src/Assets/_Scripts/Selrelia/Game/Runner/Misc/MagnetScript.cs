/*
 * Pulls its object toward a target transform, then reports completion and destroys itself.
 * SetParams must run before the first Update. Each frame the lerp factor grows by 1/time, so the
 * approach speeds up, and completion fires when the factor reaches 1 or the object comes within
 * activateDistance.
 */
using UnityEngine;

public class MagnetScript:MonoBehaviour 
{
    public delegate void OnMagnetCompleteDelegate(string sender);

    private Transform _target;
    private Transform _self;
    private float _factor;
    private float _amountPerDelta;
    private float _activateDistance;

    private event OnMagnetCompleteDelegate onMagnetComplete;

    public void SetParams(Transform target, float time, float activateDistance, OnMagnetCompleteDelegate oncomplete)
    {
        // Example: a time of 0.5 gives 2 per second, reaching factor 1 after half a second.
        _amountPerDelta = 1.0f / time;
        _target = target;
        this.onMagnetComplete += oncomplete;
        _activateDistance = activateDistance;
    }

    void Start()
    {
        _self = transform;
    }

    void Update()
    {
        _factor += _amountPerDelta * Time.deltaTime;

        _self.position = Vector3.Lerp(_self.position, _target.position, _factor);

        if (_factor >= 1 || Vector3.Distance(_self.position, _target.position) < _activateDistance)
        {
            this.complete();
        }
    }

    private void complete()
    {
        this.onMagnetComplete(this.name);

        Destroy(gameObject);
    }
}
