/*
 * Shows a tutorial hint prefab under the GUI camera and loops an iTween animation on its
 * "AnimateMe" child. The constructor chooses the scale and iTween parameters from the animation
 * type. Show instantiates and animates, Destroy removes the object and raises OnDestroyComplete,
 * and ForceDestroy removes it silently. _state keeps Show and Destroy from repeating their work
 * back to back.
 */
using System.Collections;
using Solvilor.UI;
using UnityEngine;

public class TutorialStepAnimator
{
    private AnimState _state;
    private readonly GameObject _prefab;
    private GameObject _gameObject;
    private GameObject _animObject;
    private Enumerators.TutorialStepAnim _animType;
    private Hashtable hashForItween;
    private Vector3 _startPos;
    private Vector3 _scale;

    private enum AnimState
    {
        None,
        Show,
        Destroy
    }

    public event TutorialStepAnimComplete OnShowComplete;

    public event TutorialStepAnimComplete OnDestroyComplete;

    public delegate void TutorialStepAnimComplete();

    public TutorialStepAnimator(GameObject prefab, Enumerators.TutorialStepAnim stepAnim)
    {
        _prefab = prefab;
        _animType = stepAnim;
        // Hints appear at double size, except ShakeDevice at 1.5.
        _scale = Vector3.one * 2;

        switch (_animType)
        {
            case Enumerators.TutorialStepAnim.SwipeRight:
                // Swipes loop a 0.75-second local move along one axis to plus or minus 200; the
                // fireball arrow moves to local x -100.
                hashForItween = iTween.Hash("time", 0.75f, "loopType", iTween.LoopType.loop, "x", 200f, "islocal", true);
                _startPos = Vector3.left * 100;
                break;
            case Enumerators.TutorialStepAnim.SwipeLeft:
                hashForItween = iTween.Hash("time", 0.75f, "loopType", iTween.LoopType.loop, "x", -200f, "islocal", true);
                _startPos = Vector3.right * 100;
                break;
            case Enumerators.TutorialStepAnim.SwipeDown:
                hashForItween = iTween.Hash("time", 0.75f, "loopType", iTween.LoopType.loop, "y", -200f, "islocal", true);
                _startPos = Vector3.up * 100;
                break;
            case Enumerators.TutorialStepAnim.SwipeUp:
                hashForItween = iTween.Hash("time", 0.75f, "loopType", iTween.LoopType.loop, "y", 200f, "islocal", true);
                _startPos = Vector3.down * 100;
                break;
            case Enumerators.TutorialStepAnim.AnimArrowToFireball:
                hashForItween = iTween.Hash("time", 0.75f, "loopType", iTween.LoopType.loop, "x", -100f, "islocal", true);
                _startPos = Vector3.left * 200;
                break;
            case Enumerators.TutorialStepAnim.ShakeDevice:
                _scale = Vector3.one * 1.5f;
                break;
        }
    }

    public virtual void Show()
    {
        // Without this guard, a second Show while shown would create a duplicate object.
        if (_state == AnimState.Show)
        {
            return;
        }

        _gameObject = Utilites.CreateObject(_prefab, Vector3.zero, MainApp.Instance.GlobalGUIManager.GUICamera.transform.FindChild("CenterAnchor"), _scale);
        _animObject = _gameObject.transform.FindChild("AnimateMe").gameObject;
        _state = AnimState.Show;
        if (OnShowComplete != null)
        {
            OnShowComplete();
        }

        // TutorialStepAnim.None shows the hint without animation.
        if (_animType != Enumerators.TutorialStepAnim.None)
        {
            Animate();
        }
    }

    private void Animate()
    {
        switch (_animType)
        {
            // ShakeDevice shakes in place in 1.75-second loops instead of using the constructor's
            // move parameters.
            case Enumerators.TutorialStepAnim.ShakeDevice:
                iTween.ShakePosition(_animObject, iTween.Hash("time", 1.75f, "loopType", iTween.LoopType.loop, "x", 50f, "y", 75f, "islocal", true));
                break;
            default:
                iTween.MoveTo(_animObject, hashForItween);
                break;
        }
    }

    public virtual void Destroy()
    {
        if (_state == AnimState.Destroy)
        {
            return;
        }

        // The event fires even if nothing was shown; a repeated Destroy is ignored until Show runs
        // again.
        _state = AnimState.Destroy;
        if(_gameObject != null)
            GameObject.Destroy(_gameObject);

        if (OnDestroyComplete != null)
        {
            OnDestroyComplete();
        }
    }

    /// <summary>
    /// Removes the object without changing state or raising OnDestroyComplete, so no completion
    /// chain follows.
    /// </summary>
    public virtual void ForceDestroy()
    {
        if(_gameObject != null)
            GameObject.Destroy(_gameObject);
    }
}
