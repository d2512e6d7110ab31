/*
 * Runs the runner tutorial as a fixed chain of six steps, each showing a hint when its start
 * condition arrives and hiding it on its end condition. Update forwards conditions only to the
 * current step. When that step's animator is destroyed, its StepComplete event advances the chain.
 * After the last step, the tutorial is marked complete in player stats and the countdown starts.
 * SectionsController supplies the ObstacleAppear and AvoidObstacle conditions.
 */
using Solvilor.UI;
using UnityEngine;

public class TutorialController
{
    private TutorialStep[] _allSteps;
    private int _stepIndex;
    private TutorialStep _currentStep;

    public bool TutorialComplete;

    public TutorialController()
    {
        _stepIndex = 0;

        _allSteps = GetTutorials();
        _currentStep = _allSteps[_stepIndex];

        // Only the current step is subscribed; each later step is subscribed as the chain reaches
        // it.
        _currentStep.StepComplete += stepCompleteHandler;
    }

    public void Update(Enumerators.TutorialCondition action)
    {
        if(_currentStep != null)
        {
            _currentStep.UpdateStep(action);
        }
    }

    /// <summary>
    /// ForceDestroy removes any shown hints without raising StepComplete, so DeInit stops the chain
    /// without advancing it.
    /// </summary>
    public void DeInit()
    {
        foreach(TutorialStep step in _allSteps)
        {
            step.ForceDestroy();
        }
    }

    private TutorialStep[] GetTutorials()
    {
        return new TutorialStep[]
        {
            new TutorialStep(RunnerPrefabHolder.Instance.GetTutorialPrefab("TutorStep1"), Enumerators.TutorialCondition.ObstacleAppear, Enumerators.TutorialCondition.AvoidObstacle, Enumerators.TutorialStepAnim.SwipeRight),
            new TutorialStep(RunnerPrefabHolder.Instance.GetTutorialPrefab("TutorStep2"), Enumerators.TutorialCondition.ObstacleAppear, Enumerators.TutorialCondition.AvoidObstacle, Enumerators.TutorialStepAnim.SwipeLeft),
            new TutorialStep(RunnerPrefabHolder.Instance.GetTutorialPrefab("TutorStep3"), Enumerators.TutorialCondition.ObstacleAppear, Enumerators.TutorialCondition.AvoidObstacle, Enumerators.TutorialStepAnim.SwipeUp),
            new TutorialStep(RunnerPrefabHolder.Instance.GetTutorialPrefab("TutorStep4"), Enumerators.TutorialCondition.ObstacleAppear, Enumerators.TutorialCondition.AvoidObstacle, Enumerators.TutorialStepAnim.SwipeDown),
            new TutorialStep(RunnerPrefabHolder.Instance.GetTutorialPrefab("TutorStep5"), Enumerators.TutorialCondition.ObstacleAppear, Enumerators.TutorialCondition.AvoidObstacle, Enumerators.TutorialStepAnim.AnimArrowToFireball),
            new TutorialStep(RunnerPrefabHolder.Instance.GetTutorialPrefab("TutorStep6"), Enumerators.TutorialCondition.EnemyOnGirl, Enumerators.TutorialCondition.DeviceShake, Enumerators.TutorialStepAnim.ShakeDevice),
        };
    }

    private void stepCompleteHandler()
    {
        // Completing step index 3, the SwipeDown step, grants one fireball before the fireball
        // hint at index 4 begins.
        if (_stepIndex == 3)
        {
            RunnerConfig.CurrentFireBallCount = 1;
            (MainApp.AppUIManager.currentScreen as RunnerGameUI).UpdateFireballs();
        }

        _stepIndex++;

        if (_stepIndex < _allSteps.Length)
        {
            _currentStep = _allSteps[_stepIndex];
            _currentStep.StepComplete += stepCompleteHandler;
        }
        else
        {
            // Nulling the current step makes further Update calls do nothing.
            _currentStep = null;
            allStepsComplete();
        }
    }

    private void allStepsComplete()
    {
        // The stats flag is set first, which stops SectionsController's tutorial checks and its
        // tutorial fireball path, before the randomizer and countdown start.
        MainApp.DataManager.PlayerStats.TutorialCompleted = true;
        RunnerRandomizer.Init();
        (MainApp.AppUIManager.currentScreen as RunnerGameUI).CountDown();
        TutorialComplete = true;
    }

    /// <summary>
    /// One step: it waits for its start condition, then shows the hint and waits for its end
    /// condition. The end condition destroys the hint and, through the animator's event, raises
    /// StepComplete.
    /// </summary>
    private class TutorialStep
    {
        private Enumerators.TutorialCondition _startCondition;
        private Enumerators.TutorialCondition _endCondition;

        private State _state;

        public event StepCompleteDelegate StepComplete;

        public delegate void StepCompleteDelegate();

        private enum State
        {
            WaitingForStart,
            WaitingForEnd
        }

        private TutorialStepAnimator _animator;

        public TutorialStep(GameObject prefab, Enumerators.TutorialCondition StartCondition, Enumerators.TutorialCondition EndCondition, Enumerators.TutorialStepAnim anim)
        {
            _animator = new TutorialStepAnimator(prefab, anim);
            _startCondition = StartCondition;
            _endCondition = EndCondition;

            _state = State.WaitingForStart;

            _animator.OnDestroyComplete += onDestroyCompleteHandler;
            _animator.OnShowComplete += onShowCompleteHandler;

            // A None start condition shows the hint at construction; none of the six steps built
            // here use it.
            if (_startCondition == Enumerators.TutorialCondition.None)
            {
                _animator.Show();
                _state = State.WaitingForEnd;
            }
        }

        public void UpdateStep(Enumerators.TutorialCondition action)
        {
            if (_state == State.WaitingForStart && action == _startCondition)
            {
                _animator.Show();
                _state = State.WaitingForEnd;
            }
            else if (_state == State.WaitingForEnd && action == _endCondition)
            {
                // State stays WaitingForEnd, but the animator's Destroy guard ignores repeats, so
                // StepComplete is raised once.
                _animator.Destroy();
            }
        }

        public void ForceDestroy()
        {
            _animator.ForceDestroy();
        }

        private void onShowCompleteHandler()
        {
        }

        private void onDestroyCompleteHandler()
        {
            if (StepComplete != null)
            {
                StepComplete();
            }
        }
    }
}
