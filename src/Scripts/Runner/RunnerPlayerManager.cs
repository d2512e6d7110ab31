/*
 * Drives the runner's player character each frame. It moves the player forward through a chain of
 * sections, glides it between lanes, times jumps and ducks, ramps speed up section by section, and
 * tests the player against the current section's obstacles and the bonuses of every loaded
 * section. SetPlayerAction only records a target lane or an action; Update then applies it in a
 * fixed order, so movement and section progress are settled before the collision checks read them.
 * TotalMultipliers combines the ramp, bonus and duck multipliers and writes the result and the
 * bonus pickup radius into static RunnerConfig fields on every call. Hits can end the run through
 * the gameOver event, attach enemies that stay listed until a shake, rune or Resurge sends them
 * away, or start effects held by SpecialEffectsActivityManager. Once StartWinMiniature sets IsWin,
 * Update hands over to a scripted ending that swaps the player for a bear and walks it to a finish
 * hole.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Diagnostics;
using System.Xml.Linq;

/// <summary>
/// A plain class with no Unity base type, so it gets no engine callbacks: its owner must call
/// Update every frame, and its coroutines run on other components (the hell dogs or MainApp).
/// </summary>
public class RunnerPlayerManager
{
    /// <summary>
    /// The constructor does not set these four public fields. The section controller and GUI
    /// manager must be assigned before the first Update or pickup. CryingJimmi may stay null, and
    /// the code checks it before each use.
    /// </summary>
    public SectionsController _sectionController;
    public RunnerCharacterController RunnerUserInputController;
    public CryingJimmiController CryingJimmi;
    public RunnerSceneGUIManager SceneGUImanager;
    private PlayerSoundsController _playerSoundsController;

    /// <summary>
    /// Ramp multiplier that starts at 1 and is raised by updateSpeed once per section crossed until
    /// the last speed stage is reached.
    /// </summary>
    private float _speedMultiplier = 1;

    /// <summary>
    /// winUpdate adds _cameraDistanceZDefault to the player's z, and updateCamPos adds
    /// _cameraDistanceZ during the normal run.
    /// </summary>
    private float _cameraDistanceZDefault = -0.05f;
    private float _cameraDistanceZ = -0.05f;
    private float _cameraYPos = 0.03f;
    private float _cameraXPos = 0;

    //GameObjects
    private Transform _playerTransform;
    private Transform _playerHeadTransform;
    /// <summary>
    /// The parent of the main camera is stored here, so camera following moves that rig and leaves
    /// the camera's own local transform alone.
    /// </summary>
    private Transform _mainCameraTransform;

    private Vector3 _horizontOffset = new Vector3(-0.04f, 0.001f, 0.1f);

    private int _currentSpeedMultiplierIndex = 0;

    private float _playerSpeed = 0f;
    private float _basicStartSpeedCoeff;

    public UnityEngine.Animator _playerAnimator;
    private bool _playerAlive = true;
    private float _prevPlayerMoveSectionProgress = 0f;
    private float _playerMoveSectionProgress = 0f;
    /// <summary>
    /// _playerMoveLine is the logical lane used for collisions and lookups, from -LineCount/2 to
    /// LineCount/2. With a LineCount of 3 that is -1, 0 and 1, and obstacle array columns take the
    /// lane plus one. _nextPlayerMoveLine is the lane input asked for, and _visiblePlayerMoveLine
    /// is the fractional lane the model is drawn at while gliding between them.
    /// </summary>
    private int _playerMoveLine = 0;
    float _visiblePlayerMoveLine = 0;
    /// <summary>
    /// Seconds since the last lane press; the glide does not start until this reaches
    /// RunnerConfig.DelayBeforeMoveLine.
    /// </summary>
    float _moveLineDelay = 0;
    private int _nextPlayerMoveLine = 0;

    /// <summary>
    /// Jump, Down, MoveLeft, MoveRight and ShootFireBall last across frames. updatePlayerAction or
    /// doShootFireball sets the action back to Run.
    /// </summary>
    private Enumerators.PlayerAction _playerAction = Enumerators.PlayerAction.Run;
    /// <summary>
    /// Progress of the current jump or duck, in distance at start speed, compared with
    /// CurrentPlayerJumpLength or CurrentPlayerDownLength.
    /// </summary>
    private float lengthOfJumpOrDownAction = 0;

    /// <summary>
    /// Stored as an int so activateBonus can step it through the chime sound codes and wrap it.
    /// </summary>
    private int _runeChimesIndex = (int)Enumerators.SoundCode.RuneChimes1;

    /// <summary>
    /// Seconds counted toward the next random turn-back attempt. The first limit comes from
    /// RandomIdleDelayAfterGameStart and later limits are rolled between RandomIdleMinDelay and
    /// RandomIdleMaxDelay.
    /// </summary>
    private float _randomIdleCurrentDelay = 0;
    private float _randomIdleMaxDelay;

    /// <summary>
    /// While _darkness is set, _darknessTime counts how long the Darkness overlay has been shown.
    /// </summary>
    private float _darknessTime = 0;
    private bool _darkness;

    /// <summary>
    /// Set when a random turn-back starts; _turnBackTimer measures how long its animator flag has
    /// been on.
    /// </summary>
    private bool _isTurn = false;
    private float _turnBackTimer = 0;

    /// <summary>
    /// Brrr mirrors the animator flag shown while an enemy clings to the player.
    /// </summary>
    private bool _isBrrr = false;
    private float _brrrTimer = 0;
    private bool _maxSpeed = false;

    private HellDogs _hellDogs;

    /// <summary>
    /// _isDown is the duck request; _runOrDown is the 0 to 1 blend fed to the RunOrDown animator
    /// float and eased toward it.
    /// </summary>
    private bool _isDown = false;
    private float _runOrDown = 0;

    /// <summary>
    /// Sections crossed since the run began. It is never reset, and updateSpeed compares it with
    /// SectionsToChangeSpeed.
    /// </summary>
    private int _sectionIndex = 0;

    private bool _reducingSpeed = false;

    public bool IsWin = false;

    /// <summary>
    /// Enemies currently attached. enemyAlreadyOnPlayer keeps this to at most one per enemy type.
    /// </summary>
    private List<Enemy> _enemiesOnPlayer;
    /// <summary>
    /// Fractional honey drained but not yet reported; updateActiveSpecialEffects reports it in
    /// whole drops.
    /// </summary>
    private float _honeyDropDecrementedValue = 0;

    /// <summary>
    /// 1 is neutral. Above 1 this value replaces the ramp multiplier in TotalMultipliers; below 1
    /// it scales the ramp down. updateActiveSpecialEffects eases it toward the target of
    /// SpeedState.
    /// </summary>
    private float _bonusSpeedMultiplier = 1;

    /// <summary>
    /// Picks which target updateActiveSpecialEffects eases the bonus multiplier toward: back to 1
    /// for Standart, down to the penalty floor for Down, up to the wings value for Up.
    /// </summary>
    public Enumerators.SpeedState SpeedState = Enumerators.SpeedState.Standart;

    private TutorialController _tutorialController;

    /// <summary>
    /// Update player stats
    /// </summary>
    /// <param name="valueType"></param>
    /// <param name="value"></param>
    public delegate void UpdateStats(Enumerators.UpdatedValue valueType, int value);
    /// <summary>
    /// Raised with Invoke and no null check, so a subscriber must be attached before any honey
    /// pickup, honey drain or black-cat hit, or the call throws.
    /// </summary>
    public event UpdateStats updateStats;

    /// <summary>
    /// GameOver delegate
    /// </summary>
    /// <param name="dieText"></param>
    public delegate void GameOverDelegate(string dieText);
    /// <summary>
    /// Raised with Invoke and no null check, so a subscriber must exist before the player can die.
    /// </summary>
    public event GameOverDelegate gameOver;

    /// <summary>
    /// Finds the player, its head, the hell dogs and the camera rig through scene lookups and
    /// Camera.main, so those objects must exist when the manager is built. Speed starts at
    /// PlayerStartSpeed, and the dogs are pointed at the player transform and wired to
    /// onHellDogsCatch.
    /// </summary>
    public RunnerPlayerManager(TutorialController tutorialController)
    {
        _tutorialController = tutorialController;

        _basicStartSpeedCoeff = RunnerConfig.BasicPlayerStartSpeed / RunnerConfig.PlayerStartSpeed;

        _enemiesOnPlayer = new List<Enemy>();
        _currentSpeedMultiplierIndex = 0;
        _sectionIndex = 0;
        _playerAlive = true;
        _maxSpeed = false;
        _playerAction = Enumerators.PlayerAction.Run;
        _randomIdleMaxDelay = RunnerConfig.RandomIdleDelayAfterGameStart;

        _playerTransform = SceneResourcesHolder.Instance.GetObject("RunnerPlayer").transform;
        _playerHeadTransform = SceneResourcesHolder.Instance.GetObject("m_head").transform;

        _playerAnimator = _playerTransform.GetComponent<UnityEngine.Animator>();
        // JumpIndex is written again every Update, so a later change to the jump length still
        // reaches the animator.
        _playerAnimator.SetFloat("JumpIndex", RunnerConfig.CurrentPlayerJumpLength);
        _hellDogs = SceneResourcesHolder.Instance.GetObject("HellDogs").GetComponent<HellDogs>();
        _hellDogs.PlayerTransform = _playerTransform;
        _hellDogs.OnDogsCatchGirl += onHellDogsCatch;

        _playerSpeed = RunnerConfig.PlayerStartSpeed;

        _playerSoundsController = new PlayerSoundsController(this);

        _mainCameraTransform = Camera.main.transform.parent;
    }

    /// <summary>
    /// Skips the player ahead, one SectionLength per step, until the current section satisfies
    /// NoCandleCondition. The dogs are pushed back to full distance first. The counter is tested
    /// after each step, so at most 102 sections are skipped before it logs an error and stops
    /// wherever the player got to.
    /// </summary>
    public void OnCandleConditionCancel()
    {
        _hellDogs.MoveToFullDistance();
        int iterationCount = 0;

        while (!_sectionController.GetCurrentSection().NoCandleCondition())
        {
            _playerTransform.Translate(Vector3.forward * RunnerConfig.SectionLength);
            _sectionController.NextSection();

            if (iterationCount++ > 100)
            {
                UnityEngine.Debug.LogError("Something bad happened! over 100 sections iterated and no decor!");
                break;
            }
        }
    }

    /// <summary>
    /// Called from outside
    /// </summary>
    /// <param name="action"></param>
    public void SetPlayerAction(Enumerators.PlayerAction action)
    {
        // Any input cancels a running random turn-back, even input that the branches below then
        // ignore.
        if (_isTurn)
        {
            _isTurn = false;
            _playerAnimator.SetBool("RandomTurnBack", false);
        }

        // Only Run accepts a new action. While MoveLeft, MoveRight or ShootFireBall is active,
        // every input is ignored apart from the turn-back reset above. During Jump or Down, only
        // lane changes and screen shakes get through, and the current action is kept.
        if (_playerAction == Enumerators.PlayerAction.Run)
        {
            switch (action)
            {
                case Enumerators.PlayerAction.Jump:
                    MainApp.SoundManager.PlaySound(Enumerators.SoundCode.Jumping, 1f);
                    _playerAnimator.SetBool("Jump", true);
                    // The dogs get the same jump length and the current effective speed.
                    _hellDogs.Jump(RunnerConfig.CurrentPlayerJumpLength, _playerSpeed * TotalMultipliers());
                    break;
                case Enumerators.PlayerAction.Down:
                    // _isDown starts the duck blend in updatePlayerAction; the action itself
                    // becomes Down below.
                    _isDown = true;
                    break;
                case Enumerators.PlayerAction.MoveLeft:

                    // Resets the glide delay, so the move waits a full DelayBeforeMoveLine from
                    // this press.
                    _moveLineDelay = 0;
                    _nextPlayerMoveLine--;

                    // Clamps the target to the lane range. With a LineCount of 3, pressing left in
                    // lane -1 keeps the target at -1. That equals the current lane, so the method
                    // returns with no animation, sound or action change.
                    if (_nextPlayerMoveLine < -RunnerConfig.LineCount / 2)
                    {
                        _nextPlayerMoveLine = -RunnerConfig.LineCount / 2;
                    }

                    if (_nextPlayerMoveLine > RunnerConfig.LineCount / 2)
                    {
                        _nextPlayerMoveLine = RunnerConfig.LineCount / 2;
                    }

                    if (_nextPlayerMoveLine == _playerMoveLine)
                    {
                        return;
                    }
                    _playerAnimator.SetBool("Jump_Left", true);

                    // Random.Range with int bounds excludes its upper bound, hence the +1, so any
                    // code from ChangeLine1 through ChangeLine2 can be picked.
                    MainApp.SoundManager.PlaySound((Enumerators.SoundCode)UnityEngine.Random.Range((int)Enumerators.SoundCode.ChangeLine1, (int)Enumerators.SoundCode.ChangeLine2 + 1), 1f);
                    break;
                case Enumerators.PlayerAction.MoveRight:

                    _moveLineDelay = 0;
                    _nextPlayerMoveLine++;

                    if (_nextPlayerMoveLine < -RunnerConfig.LineCount / 2)
                    {
                        _nextPlayerMoveLine = -RunnerConfig.LineCount / 2;
                    }

                    if (_nextPlayerMoveLine > RunnerConfig.LineCount / 2)
                    {
                        _nextPlayerMoveLine = RunnerConfig.LineCount / 2;
                    }

                    if (_nextPlayerMoveLine == _playerMoveLine)
                    {
                        return;
                    }
                    _playerAnimator.SetBool("Jump_Right", true);

                    MainApp.SoundManager.PlaySound((Enumerators.SoundCode)UnityEngine.Random.Range((int)Enumerators.SoundCode.ChangeLine1, (int)Enumerators.SoundCode.ChangeLine2 + 1), 1f);
                    break;
                // Returns before the action is stored, so the player stays in Run after a shake.
                case Enumerators.PlayerAction.ShakeScreen:
                    shakeScreen();
                    return;
                case Enumerators.PlayerAction.ShootFireBall:
                    // The action becomes ShootFireBall below and stays so until doShootFireball
                    // sets Run. CanShootFireBall reports whether this branch would be reached.
                    shootFireBall();
                    break;
                // Run and any action without a case here return without changing anything.
                default:
                    return;
            }

            // Reached only for Jump, Down, a lane change that really moves, and ShootFireBall.
            _playerAction = action;
        }
        else
        if (_playerAction == Enumerators.PlayerAction.Jump)
        {
            // During a jump, a lane change moves only the target lane. The action stays Jump and
            // no side-jump animation flag is set.
            switch (action)
            {
                case Enumerators.PlayerAction.MoveLeft:

                    _moveLineDelay = 0;
                    _nextPlayerMoveLine--;

                    if (_nextPlayerMoveLine < -RunnerConfig.LineCount / 2)
                    {
                        _nextPlayerMoveLine = -RunnerConfig.LineCount / 2;
                    }

                    if (_nextPlayerMoveLine > RunnerConfig.LineCount / 2)
                    {
                        _nextPlayerMoveLine = RunnerConfig.LineCount / 2;
                    }

                    if (_nextPlayerMoveLine == _playerMoveLine)
                    {
                        return;
                    }
                    MainApp.SoundManager.PlaySound((Enumerators.SoundCode)UnityEngine.Random.Range((int)Enumerators.SoundCode.ChangeLine1, (int)Enumerators.SoundCode.ChangeLine2 + 1), 1f);
                    break;
                case Enumerators.PlayerAction.MoveRight:

                    _moveLineDelay = 0;
                    _nextPlayerMoveLine++;

                    if (_nextPlayerMoveLine < -RunnerConfig.LineCount / 2)
                    {
                        _nextPlayerMoveLine = -RunnerConfig.LineCount / 2;
                    }

                    if (_nextPlayerMoveLine > RunnerConfig.LineCount / 2)
                    {
                        _nextPlayerMoveLine = RunnerConfig.LineCount / 2;
                    }

                    if (_nextPlayerMoveLine == _playerMoveLine)
                    {
                        return;
                    }
                    MainApp.SoundManager.PlaySound((Enumerators.SoundCode)UnityEngine.Random.Range((int)Enumerators.SoundCode.ChangeLine1, (int)Enumerators.SoundCode.ChangeLine2 + 1), 1f);
                    break;
                case Enumerators.PlayerAction.ShakeScreen:
                    shakeScreen();
                    break;
            }
        }
        else
        if (_playerAction == Enumerators.PlayerAction.Down)
        {
            // During a duck, lane changes work as in a jump: the target moves, and the Down action
            // and its blend continue.
            switch (action)
            {
                case Enumerators.PlayerAction.MoveLeft:

                    _moveLineDelay = 0;
                    _nextPlayerMoveLine--;

                    if (_nextPlayerMoveLine < -RunnerConfig.LineCount / 2)
                    {
                        _nextPlayerMoveLine = -RunnerConfig.LineCount / 2;
                    }

                    if (_nextPlayerMoveLine > RunnerConfig.LineCount / 2)
                    {
                        _nextPlayerMoveLine = RunnerConfig.LineCount / 2;
                    }

                    if (_nextPlayerMoveLine == _playerMoveLine)
                    {
                        return;
                    }
                    MainApp.SoundManager.PlaySound((Enumerators.SoundCode)UnityEngine.Random.Range((int)Enumerators.SoundCode.ChangeLine1, (int)Enumerators.SoundCode.ChangeLine2 + 1), 1f);
                    break;
                case Enumerators.PlayerAction.MoveRight:

                    _moveLineDelay = 0;
                    _nextPlayerMoveLine++;

                    if (_nextPlayerMoveLine < -RunnerConfig.LineCount / 2)
                    {
                        _nextPlayerMoveLine = -RunnerConfig.LineCount / 2;
                    }

                    if (_nextPlayerMoveLine > RunnerConfig.LineCount / 2)
                    {
                        _nextPlayerMoveLine = RunnerConfig.LineCount / 2;
                    }

                    if (_nextPlayerMoveLine == _playerMoveLine)
                    {
                        return;
                    }
                    MainApp.SoundManager.PlaySound((Enumerators.SoundCode)UnityEngine.Random.Range((int)Enumerators.SoundCode.ChangeLine1, (int)Enumerators.SoundCode.ChangeLine2 + 1), 1f);
                    break;
                case Enumerators.PlayerAction.ShakeScreen:
                    shakeScreen();
                    break;
            }
        }
    }

    /// <summary>
    /// Advances the per-frame action state. It ends jumps and ducks once their distance is covered,
    /// glides the drawn lane toward the target lane, and blends the duck animation.
    /// playerActionDelta comes from PlayerStartSpeed, so jump and duck lengths do not depend on
    /// _playerSpeed.
    /// </summary>
    private void updatePlayerAction(float playerActionDelta)
    {
        if (_playerAction == Enumerators.PlayerAction.Down || _playerAction == Enumerators.PlayerAction.Jump)
        {
            lengthOfJumpOrDownAction += playerActionDelta;
        }

        // Example: with CurrentPlayerJumpLength 0.2 and a delta of 0.03 per frame, the total is
        // 0.18 after six frames and 0.21 after seven, so the jump ends on the seventh frame. The
        // Jump flag, the duck request and the counter are then cleared together.
        if ((_playerAction == Enumerators.PlayerAction.Down && lengthOfJumpOrDownAction > RunnerConfig.CurrentPlayerDownLength) || (_playerAction == Enumerators.PlayerAction.Jump && lengthOfJumpOrDownAction > RunnerConfig.CurrentPlayerJumpLength))
        {
            _playerAction = Enumerators.PlayerAction.Run;

            _isDown = false;

            _playerAnimator.SetBool("Jump", false);
            lengthOfJumpOrDownAction = 0;
        }

        // Moving left. Nothing moves until the delay since the press reaches DelayBeforeMoveLine.
        // After that, the drawn lane falls by ChangeMoveLineSpeed lanes per second, scaled by the
        // total multiplier.
        if (_visiblePlayerMoveLine > _nextPlayerMoveLine)
        {

            if (_moveLineDelay >= RunnerConfig.DelayBeforeMoveLine)
            {
                _visiblePlayerMoveLine -= ((RunnerConfig.ChangeMoveLineSpeed)) * Time.deltaTime * TotalMultipliers();
                
                // The logical lane used for collisions switches once the drawn position is more
                // than half a lane past it. Example: gliding from 0 to -1, a drawn lane of -0.52
                // already makes _playerMoveLine -1.
                if (_visiblePlayerMoveLine < (_playerMoveLine - 0.5f)) {
                    _playerMoveLine = _nextPlayerMoveLine;
                }

                // On arrival the drawn lane is snapped exactly onto the target, which lets the
                // float equality test below match. Only a MoveLeft action ends here, with its flag
                // cleared and a landing sound.
                if (_visiblePlayerMoveLine <= _nextPlayerMoveLine)
                {
                    _visiblePlayerMoveLine = _nextPlayerMoveLine;
                    if(_playerAction == Enumerators.PlayerAction.MoveLeft)
                    {
                        _playerAction = Enumerators.PlayerAction.Run;

                        _playerAnimator.SetBool("Jump_Left", false);

                        MainApp.SoundManager.PlaySound(UnityEngine.Random.Range(0, 2) == 0 ? Enumerators.SoundCode.Landing1 : Enumerators.SoundCode.Landing2, 1f);
                    }
                }
            }
            else
            {
                // The delay only counts up while a glide is pending, and each new press sets it
                // back to 0.
                _moveLineDelay += Time.deltaTime;
            }

        }
        else
        if (_visiblePlayerMoveLine < _nextPlayerMoveLine)
        {
            if (_moveLineDelay >= RunnerConfig.DelayBeforeMoveLine)
            {
                // Mirror of the left case: the logical lane flips once the drawn lane is more than
                // half a lane past it, and arrival snaps the drawn lane and ends only a MoveRight
                // action.
                _visiblePlayerMoveLine += ((RunnerConfig.ChangeMoveLineSpeed)) * Time.deltaTime * TotalMultipliers();

                if (_visiblePlayerMoveLine > (_playerMoveLine + 0.5f))
                {
                    _playerMoveLine = _nextPlayerMoveLine;
                }

                if (_visiblePlayerMoveLine >= _nextPlayerMoveLine)
                {
                    _visiblePlayerMoveLine = _nextPlayerMoveLine;

                    if (_playerAction == Enumerators.PlayerAction.MoveRight)
                    {
                        _playerAction = Enumerators.PlayerAction.Run;

                        _playerAnimator.SetBool("Jump_Right", false);

                        MainApp.SoundManager.PlaySound(UnityEngine.Random.Range(0, 2) == 0 ? Enumerators.SoundCode.Landing1 : Enumerators.SoundCode.Landing2, 1f);
                    }
                }
            }
            else
            {
                _moveLineDelay += Time.deltaTime;
            }
        }
        else if(_visiblePlayerMoveLine == _nextPlayerMoveLine)
        {
            if(_moveLineDelay != 0)
            {
                _moveLineDelay = 0;

                if (_playerAction == Enumerators.PlayerAction.MoveRight)
                {
                    _playerAction = Enumerators.PlayerAction.Run;

                    _playerAnimator.SetBool("Jump_Right", false);

                    MainApp.SoundManager.PlaySound(UnityEngine.Random.Range(0, 2) == 0 ? Enumerators.SoundCode.Landing1 : Enumerators.SoundCode.Landing2, 1f);
                }
                if (_playerAction == Enumerators.PlayerAction.MoveLeft)
                {
                    _playerAction = Enumerators.PlayerAction.Run;

                    _playerAnimator.SetBool("Jump_Left", false);

                    MainApp.SoundManager.PlaySound(UnityEngine.Random.Range(0, 2) == 0 ? Enumerators.SoundCode.Landing1 : Enumerators.SoundCode.Landing2, 1f);
                }
            }
        }

        // Moves RunOrDown toward 1 while ducking and toward 0 otherwise, at PlayerDownMultiplier
        // per second scaled by the total multiplier, then holds it at the end value.
        if (_isDown)
        {
            if (_runOrDown < 1)
            {
                _runOrDown += Time.deltaTime * RunnerConfig.PlayerDownMultiplier * TotalMultipliers();
                _playerAnimator.SetFloat("RunOrDown", _runOrDown);
            }
            else if (_runOrDown >= 1)
            {
                _runOrDown = 1;
                _playerAnimator.SetFloat("RunOrDown", _runOrDown);
            }
        }
        else
        {
            if (_runOrDown > 0)
            {
                _runOrDown -= Time.deltaTime * RunnerConfig.PlayerDownMultiplier * TotalMultipliers();
                _playerAnimator.SetFloat("RunOrDown", _runOrDown);
            }
            else if (_runOrDown <= 0)
            {
                _runOrDown = 0;
                _playerAnimator.SetFloat("RunOrDown", _runOrDown);
            }
        }
    }

    /// <summary>
    /// Does nothing while the candle condition is on. Otherwise the speed state returns to
    /// Standart, or stays Up if wings are active; the speed penalty and honey drain are removed;
    /// attached enemies are sent away; and the dogs fall back to full distance.
    /// </summary>
    private void shakeScreen()
    {
        //remove all negative effects 
        if (Section.CandleCondition)
        {
            return;
        }

        SpeedState = SpecialEffectsActivityManager.Instance.CheckEffectActivity(Enumerators.SpecialEffectType.WingsInvul) ? Enumerators.SpeedState.Up : Enumerators.SpeedState.Standart;

        SpecialEffectsActivityManager.Instance.DeleteEffect(Enumerators.SpecialEffectType.SpeedPenalty);
        SpecialEffectsActivityManager.Instance.DeleteEffect(Enumerators.SpecialEffectType.HoneyDropDecrement);

        // Walks backward so RemoveAt never shifts an entry not yet visited. Null entries are
        // dropped without GoAway, and Brrr is cleared only when a live enemy was present.
        for (int i = _enemiesOnPlayer.Count - 1; i >= 0; i--)
        {
            if (_enemiesOnPlayer[i] != null)
            {
                _enemiesOnPlayer[i].GoAway();

                _isBrrr = false;
                _playerAnimator.SetBool("Brrr", false);
            }

            _enemiesOnPlayer.RemoveAt(i);
        }

        _hellDogs.MoveToFullDistance();

        // The tutorial controller is optional; a null one is skipped.
        if(_tutorialController != null)
        {
            _tutorialController.Update(Enumerators.TutorialCondition.DeviceShake);
        }
    }

    /// <summary>
    /// Per-frame entry point. In the win phase it runs only winUpdate, and after death it does
    /// nothing. Otherwise it moves the player, updates section progress and speed, runs action,
    /// idle, camera and effect updates, and finally tests collisions.
    /// </summary>
    public void Update()
    {
        if (IsWin)
        {
            winUpdate();
            return;
        }

        if (!_playerAlive)
        {
            return;
        }

        // distance uses _playerSpeed and feeds the forward move; playerActionDelta feeds the jump
        // and duck timers. Each TotalMultipliers call also refreshes the values it writes into
        // RunnerConfig.
        float distance = _playerSpeed * Time.deltaTime * TotalMultipliers();
        float playerActionDelta = RunnerConfig.PlayerStartSpeed * TotalMultipliers() * Time.deltaTime;

        _playerTransform.Translate(Vector3.forward * distance);

        Vector3 posPlayer = _playerTransform.position;
        // Height is pinned and x is rebuilt from the drawn lane every frame. Example: SectionWidth
        // 0.3 with 3 lanes gives 0.1 per lane, so a drawn lane of -0.5 puts x at -0.05.
        posPlayer.y = 0.001f;
        posPlayer.x = (RunnerConfig.SectionWidth / RunnerConfig.LineCount) * _visiblePlayerMoveLine;
        _playerTransform.position = posPlayer;

        // Progress through the current section: 0 when the player is half a SectionLength behind
        // the section's Position and 1 when half a length beyond it. Example: SectionLength 0.4,
        // Position z 2.0 and player z 1.9 give (1.9 - 2.0 + 0.2) / 0.4 = 0.25.
        _playerMoveSectionProgress = (_playerTransform.position.z - _sectionController.GetCurrentSection().Position.z + RunnerConfig.SectionLength / 2) / RunnerConfig.SectionLength;

        // Run distance grows by the change in progress times MetersInTile, so it counts tiles
        // crossed rather than world units.
        RunnerConfig.CurrentDistance += (_playerMoveSectionProgress - _prevPlayerMoveSectionProgress) * RunnerConfig.MetersInTile;

        _prevPlayerMoveSectionProgress = _playerMoveSectionProgress;

        // Crossing the far edge moves to the next section and rebases the stored progress by one.
        // If the next section begins where this one ended, the next frame's delta, measured
        // against the new section, stays a small positive step. updateSpeed runs once per
        // crossing.
        if (_playerMoveSectionProgress >= 1)
        {
            _sectionController.NextSection();
            _sectionIndex++;
            _prevPlayerMoveSectionProgress = _playerMoveSectionProgress - 1;

            updateSpeed();
        }

        // Sounds receive the logical lane and action before updatePlayerAction changes them this
        // frame.
        _playerSoundsController.Update(_playerMoveLine, _playerAction);

        // Animations play faster or slower with the same total multiplier as movement.
        _playerAnimator.speed = TotalMultipliers();
        _playerAnimator.SetFloat("JumpIndex", RunnerConfig.CurrentPlayerJumpLength);

        checkAccurateRun();

        updatePlayerAction(playerActionDelta);

        updateRandomIdle();
        updateCamPos();
        updateDarkness();

        updateActiveSpecialEffects();

        checkBonusCollision();

        // Collisions run last, after the lane and action updates, so a lane switch or a jump
        // ending this frame already counts.
        checkObstacleCollision();
    }

    /// <summary>
    /// Starts a turn-back only when the current section has no obstacle, the player is in its first
    /// 30 percent, plainly running, and no CryingJimmi is present; otherwise the attempt is simply
    /// skipped until the next timer expiry.
    /// </summary>
    private void MakeRandomIdle()
    {
        if(!_sectionController.GetCurrentSection().HasAnyObstacle() && _playerMoveSectionProgress < 0.3f && _playerAction == Enumerators.PlayerAction.Run && CryingJimmi == null)
        {
            _isTurn = true;

            _playerAnimator.SetBool("RandomTurnBack", true);
        }
    }

    /// <summary>
    /// Ramps _speedMultiplier linearly within each stage. Stage i adds (M[i] - M[i-1]) / S[i] per
    /// section, with M[-1] taken as 1, where M is PlayerSpeedMultipliers and S is
    /// SectionsToChangeSpeed. S values are compared with the running section total, not a per-stage
    /// count. Example: M[0] 1.2 and S[0] 10 add 0.02 per section, and after the tenth section the
    /// multiplier is snapped to exactly 1.2.
    /// </summary>
    private void updateSpeed()
    {
        if (!_maxSpeed)
        {
            _speedMultiplier += (RunnerConfig.PlayerSpeedMultipliers[_currentSpeedMultiplierIndex] - ((_currentSpeedMultiplierIndex > 0) ? RunnerConfig.PlayerSpeedMultipliers[_currentSpeedMultiplierIndex - 1] : 1)) / RunnerConfig.SectionsToChangeSpeed[_currentSpeedMultiplierIndex];

            if (_sectionIndex == RunnerConfig.SectionsToChangeSpeed[_currentSpeedMultiplierIndex])
            {
                _currentSpeedMultiplierIndex++;
                _speedMultiplier = RunnerConfig.PlayerSpeedMultipliers[_currentSpeedMultiplierIndex - 1];

                // After the last stage, _maxSpeed stops further changes, so the arrays are never
                // read at an index equal to their length. SectionsToChangeSpeed needs at least as
                // many entries as PlayerSpeedMultipliers.
                if (_currentSpeedMultiplierIndex >= RunnerConfig.PlayerSpeedMultipliers.Length)
                {
                    _maxSpeed = true;
                }
            }
        }
    }

    private void updateRandomIdle()
    {
        _randomIdleCurrentDelay += Time.deltaTime;

        // When the timer expires, a turn-back is attempted and a new random wait is rolled,
        // whether or not MakeRandomIdle started anything.
        if (_randomIdleCurrentDelay >= _randomIdleMaxDelay)
        {
            MakeRandomIdle();
            _randomIdleMaxDelay = UnityEngine.Random.Range(RunnerConfig.RandomIdleMinDelay, RunnerConfig.RandomIdleMaxDelay);
            _randomIdleCurrentDelay = 0;
        }

        if (_isTurn)
        {
            _turnBackTimer += Time.deltaTime;

            // The turn-back flag is cleared after TurnBackAnimationTime divided by the multiplier.
            // _isTurn stays set until the next SetPlayerAction, so the timer keeps cycling and
            // clearing the flag until then.
            if (_turnBackTimer >= RunnerConfig.TurnBackAnimationTime / TotalMultipliers())
            {
                _playerAnimator.SetBool("RandomTurnBack", false);

                _turnBackTimer = 0;
            }
        }
        else
        if (_turnBackTimer != 0)
        {
            _turnBackTimer = 0;
        }
    }

    /// <summary>
    /// Only z follows the player; the rig keeps its x and y.
    /// </summary>
    private void updateCamPos()
    {
        Vector3 camPos = _mainCameraTransform.position;
        camPos.z = _playerTransform.position.z + _cameraDistanceZ;
        _mainCameraTransform.position = camPos;
    }

    /// <summary>
    /// Hides the Darkness overlay once it has been shown for DarknessScreenTime seconds. Another
    /// Darkness hit sets the count back to zero.
    /// </summary>
    private void updateDarkness()
    {
        if (_darkness)
        {
            _darknessTime += Time.deltaTime;

            if (_darknessTime > RunnerConfig.DarknessScreenTime)
            {
                _darknessTime = 0;
                _darkness = false;

                SceneResourcesHolder.Instance.GetObject("Darkness").SetActive(false);
            }
        }
    }

    /// <summary>
    /// Above 1, the bonus multiplier replaces the ramp multiplier; otherwise the two are
    /// multiplied. Ducking scales either result by PlayerDownSpeedMultiplier. Example: ramp 1.5 and
    /// a penalty bonus of 0.8 while running give 1.2; a bonus of 2.5 gives 2.5 whatever the ramp
    /// is.
    /// </summary>
    private float TotalMultipliers()
    {
        if (_bonusSpeedMultiplier > 1)
        {
            RunnerConfig.TotalSpeedMultipliers = _bonusSpeedMultiplier * (_playerAction == Enumerators.PlayerAction.Down ? RunnerConfig.PlayerDownSpeedMultiplier : 1);
        }
        else
        {
            RunnerConfig.TotalSpeedMultipliers = _speedMultiplier * _bonusSpeedMultiplier * (_playerAction == Enumerators.PlayerAction.Down ? RunnerConfig.PlayerDownSpeedMultiplier : 1);
        }

        // Above a total of 2, the pickup radius grows by half; for example, a default of 0.02
        // becomes 0.03. Each call rewrites it, so it follows the current speed.
        if (RunnerConfig.TotalSpeedMultipliers <= 2)
        {
            RunnerConfig.BonusActivateCurrentDistance = RunnerConfig.BonusActivateDefaultDistance;
        }
        else
        {
            RunnerConfig.BonusActivateCurrentDistance = RunnerConfig.BonusActivateDefaultDistance * 1.5f;
        }

        return RunnerConfig.TotalSpeedMultipliers;
    }

    /// <summary>
    /// Passes each object from GetNearestObstacles to BurnObject; nothing here clears the obstacle
    /// tables.
    /// </summary>
    public void UseExterminatus()
    {
        List<GameObject> objs = _sectionController.GetNearestObstacles();

        foreach (GameObject obj in objs)
        {
            RunnerEffectManager.Instance.BurnObject(obj.transform);
        }
    }

    /// <summary>
    /// Check for holes in near with position of runner
    /// </summary>
    private void checkAccurateRun()
    {
        // Accurate turns on when the current section holds a hole somewhere, but row 0 of the
        // player's own lane is not a hole.
        if (_sectionController.GetCurrentSection().HasObstacle(Enumerators.SectionObstacleType.Hole) && _sectionController.GetCurrentSection().ObstacleInfoArr[0, _playerMoveLine + 1].Type != Enumerators.SectionObstacleType.Hole)
        {
            _playerAnimator.SetBool("Accurate", true);
        }
        else
        {
            _playerAnimator.SetBool("Accurate", false);
        }
    }

    /// <summary>
    /// The coroutine is hosted on the hell dogs' component, so deactivating or destroying that
    /// object stops a cast midway and leaves the action at ShootFireBall.
    /// </summary>
    private void shootFireBall()
    {
        _hellDogs.StartCoroutine(doShootFireball());
    }

    /// <summary>
    /// Half the cast time passes before a target is chosen and the ball spawned, and the other half
    /// before Run returns. Each wait uses the multiplier at the moment it starts; for example,
    /// FireBallCastTime 1 at a multiplier of 2 gives two 0.25 s waits.
    /// </summary>
    private IEnumerator doShootFireball()
    {
        _playerAnimator.SetBool("Fireball", true);
        _playerAnimator.SetFloat("FireballIndex", UnityEngine.Random.Range(0, 2));

        yield return new WaitForSeconds(RunnerConfig.FireBallCastTime / TotalMultipliers() / 2);

        bool isJimmyTarget = false;

        GameObject obstacleToDestroy = null;

        // The obstacle lookup takes an array column, hence the +1, while CryingJimmi.Line is
        // compared with the lane itself.
        GameObject nearestObstacle = _sectionController.GetNearestObstacleOnLine(_playerMoveLine + 1);

        if (CryingJimmi != null && CryingJimmi.Line == _playerMoveLine)
        {
            isJimmyTarget = true;
        }

        // The ball spawns just above and ahead of the player's position.
        GameObject fireBall = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("FireBall", Enumerators.RunnerPrefabType.Effect), _playerTransform.position + Vector3.up * 0.01f + Vector3.forward * 0.005f);

        // When both an obstacle and CryingJimmi are in the lane, the nearer one along z is
        // targeted. On equal distance CryingJimmi is chosen, because the test is strict. A
        // targeted CryingJimmi is told to stop all actions.
        if (isJimmyTarget && nearestObstacle != null)
        {
            if (Mathf.Abs(CryingJimmi.transform.position.z - _playerTransform.position.z) > Mathf.Abs(nearestObstacle.transform.position.z - _playerTransform.position.z))
            {
                obstacleToDestroy = nearestObstacle;
            }
            else
            {
                obstacleToDestroy = CryingJimmi.gameObject;

                CryingJimmi.StopAllActions = true;
            }
        }
        else
        if (isJimmyTarget)
        {
            obstacleToDestroy = CryingJimmi.gameObject;

            CryingJimmi.StopAllActions = true;
        }
        else
        if(nearestObstacle != null)
        {
            obstacleToDestroy = nearestObstacle;
        }

        // TargetObject stays null when nothing lies ahead in the lane.
        fireBall.AddComponent<FireBall>().TargetObject = obstacleToDestroy;

        yield return new WaitForSeconds(RunnerConfig.FireBallCastTime / TotalMultipliers() / 2);

        _playerAction = Enumerators.PlayerAction.Run;

        _playerAnimator.SetBool("Fireball", false);
    }

    /// <summary>
    /// Ends the honey drain and sends away one attached fairy, searching from the end of the list.
    /// It returns right after that fairy, so the Brrr reset below runs only when no fairy was
    /// attached.
    /// </summary>
    public void NoMoreHoney()
    {
        SpecialEffectsActivityManager.Instance.DeleteEffect(Enumerators.SpecialEffectType.HoneyDropDecrement);

        for (int i = _enemiesOnPlayer.Count - 1; i >= 0; i--)
        {
            if (_enemiesOnPlayer[i].enemyType == Enumerators.SectionObstacleType.Fairies)
            {
                _enemiesOnPlayer[i].GoAway();
                _enemiesOnPlayer.RemoveAt(i);
                return;
            }
        }

        if (_isBrrr)
        {
            _isBrrr = false;
            _playerAnimator.SetBool("Brrr", false);
        }
    }

    /// <summary>
    /// Tests every bonus in every loaded section against the player's head, not just the current
    /// section. With Magnet active, a bonus within MagnetDistance is taken out of its list and
    /// handed to a MagnetScript, which later calls back with a name. Otherwise, a bonus within the
    /// current pickup radius is applied and destroyed at once.
    /// </summary>
    private void checkBonusCollision()
    {
        bool magnetIsActive = SpecialEffectsActivityManager.Instance.CheckEffectActivity(Enumerators.SpecialEffectType.Magnet);

        for (int j = 0; j < _sectionController.Sections.Count; j++)
        {
            for (int i = 0; i < _sectionController.Sections[j].bonuses.Count; i++)
            {
                if (magnetIsActive && Vector3.Distance(_playerHeadTransform.position, _sectionController.Sections[j].bonuses[i].transform.position) <= RunnerConfig.MagnetDistance)
                {
                    GameObject bonus = _sectionController.Sections[j].bonuses[i];

                    _sectionController.Sections[j].bonuses.RemoveAt(i);
                    // Stepping i back after a removal makes the next pass read the item that slid
                    // into slot i.
                    i--;

                    MagnetScript magnet = bonus.AddComponent<MagnetScript>();

                    magnet.SetParams(_playerHeadTransform, RunnerConfig.MagnetTime, RunnerConfig.BonusActivateCurrentDistance, (sender) =>
                    {
                        // Names containing Honey, HoneyPotRune included, go through
                        // activateHoneyDrop; everything else goes through activateBonus.
                        if (sender.Contains("Honey"))
                        {
                            activateHoneyDrop(sender);
                        }
                        else
                        {
                            activateBonus(sender);
                        }
                    });
                }
                else if (Vector3.Distance(_playerHeadTransform.position, _sectionController.Sections[j].bonuses[i].transform.position) <= RunnerConfig.BonusActivateCurrentDistance)
                {
                    GameObject bonus = _sectionController.Sections[j].bonuses[i];

                    if (bonus.name.Contains("Honey"))
                    {
                        activateHoneyDrop(bonus.name);
                    }
                    else
                    {
                        activateBonus(bonus.name);
                    }

                    _sectionController.Sections[j].bonuses.Remove(_sectionController.Sections[j].bonuses[i]);
                    i--;

                    UnityEngine.Object.Destroy(bonus);
                }
            }
        }
    }

    /// <summary>
    /// Turns a bonus name into a BonusType and applies it. OnBuyableRuneActivateByGUI also sends
    /// rune names here without the Honey check, which is how HoneyPotRune can reach the last case.
    /// </summary>
    private void activateBonus(string bonus)
    {
        Enumerators.BonusType bonusType = Enumerators.ToBonusType(bonus);

        // Plays the current chime and then advances. After RuneChimes4 has played, the index wraps
        // to RuneChimes1, so successive pickups cycle through the codes from RuneChimes1 to
        // RuneChimes4.
        MainApp.SoundManager.PlaySound((Enumerators.SoundCode)_runeChimesIndex++, 1f);

        if (_runeChimesIndex > (int)Enumerators.SoundCode.RuneChimes4)
        {
            _runeChimesIndex = (int)Enumerators.SoundCode.RuneChimes1;
        }

        // The catch effect uses the current section's BonusType, not the type just picked up.
        RunnerEffectManager.Instance.BonusCatch(_sectionController.GetCurrentSection().BonusType, _playerTransform);

        switch (bonusType)
        {
            case Enumerators.BonusType.WingsRune:

                cancelDebuffs();

                MainApp.SoundManager.PlaySound(Enumerators.SoundCode.WingsUp, 1f);

                SceneGUImanager.AddPickableRune(Enumerators.BonusType.WingsRune);

                SpecialEffectsActivityManager.Instance.AddEffect(Enumerators.SpecialEffectType.WingsInvul, Enumerators.SpecialEffectCounterType.Time);
                SpecialEffectsActivityManager.Instance.DeleteEffect(Enumerators.SpecialEffectType.SpeedPenalty);

                // Raising the bonus to at least the ramp keeps speed continuous, because
                // TotalMultipliers uses the bonus alone once it exceeds 1. Example: with ramp 1.4
                // and bonus 1 the total is 1.4. After the wings rune the bonus becomes 1.4, still
                // giving 1.4, and the Up state then raises it toward WingsRuneSpeedMultiplier.
                SpeedState = Enumerators.SpeedState.Up;

                if(_bonusSpeedMultiplier < _speedMultiplier)
                {
                    _bonusSpeedMultiplier = _speedMultiplier;
                }

                break;

            case Enumerators.BonusType.CloudRune:

                cancelDebuffs();

                MainApp.SoundManager.PlaySound(Enumerators.SoundCode.CloudUp, 1f);

                SceneGUImanager.AddPickableRune(Enumerators.BonusType.CloudRune);

                SpecialEffectsActivityManager.Instance.AddEffect(Enumerators.SpecialEffectType.CloudInvul, Enumerators.SpecialEffectCounterType.Time);
                SpecialEffectsActivityManager.Instance.DeleteEffect(Enumerators.SpecialEffectType.SpeedPenalty);

                // Cloud keeps the faster speed state only while wings are also active.
                SpeedState = SpecialEffectsActivityManager.Instance.CheckEffectActivity(Enumerators.SpecialEffectType.WingsInvul) ? Enumerators.SpeedState.Up : Enumerators.SpeedState.Standart;

                break;

            case Enumerators.BonusType.MagnetRune:

                MainApp.SoundManager.PlaySound(Enumerators.SoundCode.MagnetUp, 1f);

                SceneGUImanager.AddPickableRune(Enumerators.BonusType.MagnetRune);

                SpecialEffectsActivityManager.Instance.AddEffect(Enumerators.SpecialEffectType.Magnet, Enumerators.SpecialEffectCounterType.Time);

                break;

            case Enumerators.BonusType.FireRune:

                MainApp.SoundManager.PlaySound(Enumerators.SoundCode.FireballUp, 1f);

                // Refills fireballs to the upgraded capacity, and touches the GUI only when the
                // count actually changes.
                if (RunnerConfig.CurrentFireBallCount != RunesUpgradeValues.GetCurrentRuneValue(Enumerators.BuyableRuneType.FireRune))
                {
                    RunnerConfig.CurrentFireBallCount = (int)RunesUpgradeValues.GetCurrentRuneValue(Enumerators.BuyableRuneType.FireRune);

                    SceneGUImanager.UpdateFireballs();
                }

                break;
            case Enumerators.BonusType.CandleRune:

                cancelDebuffs();

                MainApp.SoundManager.PlaySound(Enumerators.SoundCode.CandleUp, 1f);

                SceneGUImanager.AddPickableRune(Enumerators.BonusType.CandleRune);

                SpecialEffectsActivityManager.Instance.DeleteEffect(Enumerators.SpecialEffectType.SpeedPenalty);

                SpecialEffectsActivityManager.Instance.AddEffect(Enumerators.SpecialEffectType.Invulnerability, Enumerators.SpecialEffectCounterType.Time);
                SpeedState = SpecialEffectsActivityManager.Instance.CheckEffectActivity(Enumerators.SpecialEffectType.WingsInvul) ? Enumerators.SpeedState.Up : Enumerators.SpeedState.Standart;

                // The candle routine runs on MainApp, and only when the candle condition is not
                // already on. The routine sets the condition right away, so a second candle rune
                // meanwhile adds the effect but starts no new routine.
                if (!Section.CandleCondition)
                {
                    MainApp.Instance.StartCoroutine(candleRuneRoutine());
                }

                break;

            case Enumerators.BonusType.HoneyPotRune:

                MainApp.SoundManager.PlaySound(Enumerators.SoundCode.CandyPackUp, 1f);

                // Adds the honey pot's upgraded value through the same stats event as honey drops.
                updateStats.Invoke(Enumerators.UpdatedValue.HoneyDrops, (int)RunesUpgradeValues.GetCurrentRuneValue(Enumerators.BuyableRuneType.HoneyPotRune));
                break;
        }
    }

    /// <summary>
    /// Sets both candle flags before the first yield, then fades to white over 0.3 s. The section
    /// controller, the dogs and the Gradient object are switched while the screen is covered, and
    /// the screen then fades back.
    /// </summary>
    private IEnumerator candleRuneRoutine()
    {
        RunnerRandomizer.Instance.SetCandleCondition(true);

        Section.CandleCondition = true;

        yield return MainApp.Instance.GlobalGUIManager.StartCoroutine("FadeInOverEverything", new FadeTextureParams()
        {
            Color = Color.white,
            Time = 0.3f,
            Alpha = 1
        });

        _sectionController.OnCandle();
        _hellDogs.OnCandleBonus();
        SceneResourcesHolder.Instance.GetObject("Gradient").SetActive(true);

        yield return MainApp.Instance.GlobalGUIManager.StartCoroutine("FadeOutOverEverything", new FadeTextureParams()
        {
            Color = Color.white,
            Time = 0.3f,
            Alpha = 1
        });
    }

    /// <summary>
    /// Removes all debuffs at once: the Brrr state, every attached enemy (walking backward so
    /// RemoveAt is safe to call mid-loop), the dogs' closeness and the darkness overlay. Unlike
    /// shakeScreen, it ignores the candle condition and leaves effects and SpeedState alone.
    /// </summary>
    private void cancelDebuffs()
    {
        _isBrrr = false;
        _playerAnimator.SetBool("Brrr", false);

        for (int i = _enemiesOnPlayer.Count - 1; i >= 0; i--)
        {
            if (_enemiesOnPlayer[i] != null)
            {
                _enemiesOnPlayer[i].GoAway();
            }

            _enemiesOnPlayer.RemoveAt(i);
        }

        _hellDogs.MoveToFullDistance();

        _darknessTime = 0;
        _darkness = false;

        SceneResourcesHolder.Instance.GetObject("Darkness").SetActive(false);
    }

    /// <summary>
    /// Matches the whole object name exactly. A name that contains Honey but matches none of these
    /// cases adds nothing.
    /// </summary>
    private void activateHoneyDrop(string name)
    {
        switch (name)
        {
            case "HoneyDrop":

                // The pitch rises with the run's total. Example: 100 collected drops give 100 / 23
                // = 4 in integer division, so the code four steps after HoneyUp1 plays; above 300,
                // HoneyUp13 is used.
                MainApp.SoundManager.PlaySound(RunnerConfig.CollectedHoneyDrops > 300 ? Enumerators.SoundCode.HoneyUp13 : Enumerators.SoundCode.HoneyUp1 + RunnerConfig.CollectedHoneyDrops / 23, 1f);

                updateStats.Invoke(Enumerators.UpdatedValue.HoneyDrops, RunnerConfig.HoneyDropValues[0]);
                break;
            case "HoneyDropSmall":

                MainApp.SoundManager.PlaySound(Enumerators.SoundCode.HoneyComb3, 1f);

                updateStats.Invoke(Enumerators.UpdatedValue.HoneyDrops, RunnerConfig.HoneyDropValues[1]);
                break;
            case "HoneyDropMiddle":

                MainApp.SoundManager.PlaySound(Enumerators.SoundCode.HoneyComb5, 1f);

                updateStats.Invoke(Enumerators.UpdatedValue.HoneyDrops, RunnerConfig.HoneyDropValues[2]);
                break;
            case "HoneyDropBig":

                MainApp.SoundManager.PlaySound(Enumerators.SoundCode.HoneyComb9, 1f);

                updateStats.Invoke(Enumerators.UpdatedValue.HoneyDrops, RunnerConfig.HoneyDropValues[3]);
                break;
            case "HoneyPotRune":

                MainApp.SoundManager.PlaySound(Enumerators.SoundCode.CandyPackUp, 1f);

                updateStats.Invoke(Enumerators.UpdatedValue.HoneyDrops, (int)RunesUpgradeValues.GetCurrentRuneValue(Enumerators.BuyableRuneType.HoneyPotRune));
                break;
        }
    }

    /// <summary>
    /// Applies ongoing effects: the honey drain, then easing of the bonus speed multiplier toward
    /// the target of the current SpeedState.
    /// </summary>
    private void updateActiveSpecialEffects()
    {
        if (SpecialEffectsActivityManager.Instance.CheckEffectActivity(Enumerators.SpecialEffectType.HoneyDropDecrement))
        {
            _honeyDropDecrementedValue += RunnerConfig.HoneyDropDecrementPerSec * Time.deltaTime;
            
            // Reports whole drops once more than one has built up, and drops the leftover
            // fraction. Example: at 3 per second and 60 frames per second, each frame adds 0.05.
            // After 21 frames the total is 1.05, so one drop is taken and 0.05 is discarded.
            if (_honeyDropDecrementedValue > 1)
            {
                updateStats.Invoke(Enumerators.UpdatedValue.HoneyDrops, -(int)_honeyDropDecrementedValue);
                _honeyDropDecrementedValue = 0;
            }
        }
        else
        if (_honeyDropDecrementedValue != 0)
        {
            _honeyDropDecrementedValue = 0;
        }

        // In Standart the multiplier falls by 2 per second when above 1 and rises by 1 per second
        // when below, with no clamp, so it settles within one frame's step of 1. Down lowers it by
        // a third per second to SpeedPenaltyMaxMultiplier, and Up raises it by 1 per second to
        // WingsRuneSpeedMultiplier.
        if (SpeedState == Enumerators.SpeedState.Standart)
        {
            if (_bonusSpeedMultiplier > 1)
            {
                _bonusSpeedMultiplier -= Time.deltaTime * 2;
            }
            else
            if (_bonusSpeedMultiplier < 1)
            {
                _bonusSpeedMultiplier += Time.deltaTime;
            }
        }
        else
        if (SpeedState == Enumerators.SpeedState.Down)
        {
            if (_bonusSpeedMultiplier > RunnerConfig.SpeedPenaltyMaxMultiplier)
            {
                _bonusSpeedMultiplier -= Time.deltaTime / 3;
            }
        }
        else
        if(SpeedState == Enumerators.SpeedState.Up)
        {
            if(_bonusSpeedMultiplier < RunnerConfig.WingsRuneSpeedMultiplier)
            {
                _bonusSpeedMultiplier += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Checks, in order, row 0 of the player's lane, row 1 of that lane, and the section's additive
    /// obstacle. A hit in either row returns, so at most one row obstacle acts per frame.
    /// </summary>
    private void checkObstacleCollision()
    {
        // Row 0 of the player's lane counts unless the player is jumping.
        if (_sectionController.GetCurrentSection().ObstacleInfoArr[0, _playerMoveLine + 1].Type != Enumerators.SectionObstacleType.None && _playerAction != Enumerators.PlayerAction.Jump)
        {
            ObstacleInfo currObstacle = _sectionController.GetCurrentSection().ObstacleInfoArr[0, _playerMoveLine + 1];

            // An obstacle counts only while progress lies strictly between its start and end
            // positions.
            if (_playerMoveSectionProgress > currObstacle.StartObstaclePos && _playerMoveSectionProgress < currObstacle.EndObstaclePos)
            {
                // An invulnerable player passes through. Wings also burn types listed as
                // fireball-destroyable and clear them; any other type stays set and is tested
                // again each frame inside the window, without effect.
                if (checkInvul())
                {
                    if (SpecialEffectsActivityManager.Instance.CheckEffectActivity(Enumerators.SpecialEffectType.WingsInvul))
                    {
                        foreach (Enumerators.SectionObstacleType type in RunnerConfig.DestroyableByFireBallObstacles)
                        {
                            if(currObstacle.Type == type)
                            {
                                RunnerEffectManager.Instance.BurnObject(currObstacle.Obstacle.transform);

                                currObstacle.Type = Enumerators.SectionObstacleType.None;

                                break;
                            }
                        }
                    }

                    return;
                }

                // Clearing the type after the hit makes it act only once. winOperation null-checks
                // AdditiveObstacle, so ObstacleInfo is a reference type and this write changes the
                // stored entry.
                DoObstacleAction(currObstacle.Type);

                currObstacle.Type = Enumerators.SectionObstacleType.None;

                return;
            }
        }

        // Row 1 counts unless the player is ducking.
        if (_sectionController.GetCurrentSection().ObstacleInfoArr[1, _playerMoveLine + 1].Type != Enumerators.SectionObstacleType.None && _playerAction != Enumerators.PlayerAction.Down)
        {
            ObstacleInfo currObstacle = _sectionController.GetCurrentSection().ObstacleInfoArr[1, _playerMoveLine + 1];

            if (_playerMoveSectionProgress > currObstacle.StartObstaclePos && _playerMoveSectionProgress < currObstacle.EndObstaclePos)
            {
                if (checkInvul())
                {
                    if (SpecialEffectsActivityManager.Instance.CheckEffectActivity(Enumerators.SpecialEffectType.WingsInvul))
                    {
                        foreach (Enumerators.SectionObstacleType type in RunnerConfig.DestroyableByFireBallObstacles)
                        {
                            if (currObstacle.Type == type)
                            {
                                RunnerEffectManager.Instance.BurnObject(currObstacle.Obstacle.transform);

                                currObstacle.Type = Enumerators.SectionObstacleType.None;

                                break;
                            }
                        }
                    }

                    return;
                }

                DoObstacleAction(currObstacle.Type);

                currObstacle.Type = Enumerators.SectionObstacleType.None;

                return;
            }
        }

        // The additive obstacle is tested even after a row miss, and any invulnerability lets it
        // pass without being cleared.
        if (_sectionController.GetCurrentSection().AdditiveObstacle.Type != Enumerators.SectionObstacleType.None)
        {
            ObstacleInfo currObstacle = _sectionController.GetCurrentSection().AdditiveObstacle;

            if (_playerMoveSectionProgress > currObstacle.StartObstaclePos && _playerMoveSectionProgress < currObstacle.EndObstaclePos)
            {
                if (checkInvul())
                {
                    return;
                }

                // Uses the last fairy enemy in the section. If a fairy is already attached, this
                // one is sent away instead, but Brrr and the honey drain start either way. The
                // drain is added as a RemoveOnCall effect.
                if (currObstacle.Type == Enumerators.SectionObstacleType.Fairies)
                {
                    Enemy enemy = null;

                    foreach (Enemy _enemy in _sectionController.GetCurrentSection().SectionEnemies)
                    {
                        if (_enemy.enemyType == Enumerators.SectionObstacleType.Fairies)
                        {
                            enemy = _enemy;
                        }
                    }

                    if (!enemyAlreadyOnPlayer(enemy))
                    {
                        _enemiesOnPlayer.Add(enemy);

                        enemy.JumpOnPlayer(_playerTransform);
                    }
                    else
                    {
                        enemy.GoAway();
                    }

                    currObstacle.Type = Enumerators.SectionObstacleType.None;

                    _isBrrr = true;
                    _playerAnimator.SetBool("Brrr", true);

                    SpecialEffectsActivityManager.Instance.AddEffect(Enumerators.SpecialEffectType.HoneyDropDecrement, Enumerators.SpecialEffectCounterType.RemoveOnCall);
                }
                else
                if (currObstacle.Type == Enumerators.SectionObstacleType.SpiderClown)
                {
                    // Takes the first spider clown whose PassableLine differs from the player's
                    // lane. A clown whose passable lane the player occupies is skipped. The type
                    // is cleared after the loop in every case, so dodging into the passable lane
                    // at that moment avoids the clown for good.
                    foreach (Enemy enemy in _sectionController.GetCurrentSection().SectionEnemies)
                    {
                        if (enemy.enemyType != Enumerators.SectionObstacleType.SpiderClown)
                        {
                            continue;
                        }

                        if (_playerMoveLine != enemy.PassableLine)
                        {
                            if (!enemyAlreadyOnPlayer(enemy))
                            {
                                _enemiesOnPlayer.Add(enemy);

                                enemy.JumpOnPlayer(_playerTransform);

                                // The tutorial step fires only for an unfinished tutorial and only
                                // when a new clown attaches.
                                if (!MainApp.DataManager.PlayerStats.TutorialCompleted)
                                {
                                    _tutorialController.Update(Enumerators.TutorialCondition.EnemyOnGirl);
                                }
                            }
                            else
                            {
                                enemy.GoAway();
                            }

                            _isBrrr = true;
                            _playerAnimator.SetBool("Brrr", true);

                            SpecialEffectsActivityManager.Instance.AddEffect(Enumerators.SpecialEffectType.SpeedPenalty, Enumerators.SpecialEffectCounterType.RemoveOnCall);
                            _hellDogs.MoveToHalfDistance();

                            break;
                        }
                    }

                    currObstacle.Type = Enumerators.SectionObstacleType.None;
                }
                else
                if (currObstacle.Type == Enumerators.SectionObstacleType.Slug)
                {
                    // A slug attaches without Brrr or any penalty, or goes away if a slug is
                    // already on the player.
                    Enemy enemy = null;

                    foreach (Enemy _enemy in _sectionController.GetCurrentSection().SectionEnemies)
                    {
                        if (_enemy.enemyType == Enumerators.SectionObstacleType.Slug)
                        {
                            enemy = _enemy;
                        }
                    }

                    if (!enemyAlreadyOnPlayer(enemy))
                    {
                        _enemiesOnPlayer.Add(enemy);

                        enemy.JumpOnPlayer(_playerTransform);
                    }
                    else
                    {
                        enemy.GoAway();
                    }

                    currObstacle.Type = Enumerators.SectionObstacleType.None;
                }
                else 
                if(currObstacle.Type == Enumerators.SectionObstacleType.ThousandEyes)
                {
                    // ThousandEyes ends the run unless the player is mid-jump; a jump lets the
                    // obstacle know the player passed through.
                    if(_playerAction != Enumerators.PlayerAction.Jump)
                    {
                        DoObstacleAction(currObstacle.Type);

                        currObstacle.Type = Enumerators.SectionObstacleType.None;

                        return;
                    }

                    currObstacle.Obstacle.GetComponent<ThousandEyes>().PlayerPassedThrough();

                    currObstacle.Type = Enumerators.SectionObstacleType.None;
                }
                else if (currObstacle.Type == Enumerators.SectionObstacleType.Web && _playerMoveLine == currObstacle.Line)
                {
                    Enemy enemy = null;

                    foreach (Enemy _enemy in _sectionController.GetCurrentSection().SectionEnemies)
                    {
                        if (_enemy.enemyType == Enumerators.SectionObstacleType.Web)
                        {
                            enemy = _enemy;
                        }
                    }

                    if (!enemyAlreadyOnPlayer(enemy))
                    {
                        _enemiesOnPlayer.Add(enemy);

                        enemy.JumpOnPlayer(_playerTransform);
                    }
                    else
                    {
                        enemy.GoAway();
                    }

                    SpecialEffectsActivityManager.Instance.AddEffect(Enumerators.SpecialEffectType.SpeedPenalty, Enumerators.SpecialEffectCounterType.RemoveOnCall);

                    currObstacle.Type = Enumerators.SectionObstacleType.None;

                    _hellDogs.MoveToHalfDistance();
                }
            }
        }
    }

    /// <summary>
    /// True while any of the candle, cloud or wings invulnerabilities is active.
    /// </summary>
    private bool checkInvul()
    {
        if (SpecialEffectsActivityManager.Instance.CheckEffectActivity(Enumerators.SpecialEffectType.Invulnerability) ||
            SpecialEffectsActivityManager.Instance.CheckEffectActivity(Enumerators.SpecialEffectType.CloudInvul) ||
            SpecialEffectsActivityManager.Instance.CheckEffectActivity(Enumerators.SpecialEffectType.WingsInvul))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only the candle's Invulnerability is tested here. The collision checks, the CryingJimmi case
    /// and onHellDogsCatch test cloud and wings before calling.
    /// </summary>
    private void CheckIsGameOver(string dieText)
    {
        if (SpecialEffectsActivityManager.Instance.CheckEffectActivity(Enumerators.SpecialEffectType.Invulnerability))
        {
            return;
        }

        _playerAlive = false;
        MainApp.SoundManager.PauseAllSounds();
        gameOver.Invoke(dieText);
    }

    /// <summary>
    /// Order matters: all effects and rune icons are removed before a fresh cloud invulnerability,
    /// counted by distance, is added. Debuffs are then cancelled and the speed state and bonus
    /// multiplier are reset to neutral.
    /// </summary>
    public void Resurge()
    {
        _playerAlive = true;
        MainApp.SoundManager.ResumeAllSounds();
        RunnerEffectManager.Instance.RemoveAllBuffEffects();
        SpecialEffectsActivityManager.Instance.RemoveAllEffects();
        SceneGUImanager.RemoveAllPickedRunes();
        SpecialEffectsActivityManager.Instance.AddEffect(Enumerators.SpecialEffectType.CloudInvul, Enumerators.SpecialEffectCounterType.Distance);
        SceneGUImanager.AddPickableRune(Enumerators.BonusType.CloudRune);

        cancelDebuffs();

        SpeedState = Enumerators.SpeedState.Standart;
        _bonusSpeedMultiplier = 1f;
    }

    /// <summary>
    /// line is read only for CryingJimmi, which kills only when it matches the player's logical
    /// lane and no invulnerability is active; the default is lane 0.
    /// </summary>
    public void DoObstacleAction(Enumerators.SectionObstacleType obstacleType, int line = 0)
    {
        switch (obstacleType)
        {
            case Enumerators.SectionObstacleType.Roots:
            case Enumerators.SectionObstacleType.Stick:
            case Enumerators.SectionObstacleType.Hole:
            case Enumerators.SectionObstacleType.Scarecrow:
            case Enumerators.SectionObstacleType.Buried:
            case Enumerators.SectionObstacleType.ThousandEyes:
            case Enumerators.SectionObstacleType.Jaw:
                
                CheckIsGameOver("You Die");
                break;
            // Costs 100 honey drops through updateStats and does not end the run.
            case Enumerators.SectionObstacleType.BlackCat:
                updateStats.Invoke(Enumerators.UpdatedValue.HoneyDrops, -100);
                break;
            case Enumerators.SectionObstacleType.Branches:

                MainApp.SoundManager.PlaySound(Enumerators.SoundCode.BranchCollision, 1);

                CheckIsGameOver("You Die");
                break;
            case Enumerators.SectionObstacleType.CryingJimmi:

                if (line == _playerMoveLine && !checkInvul())
                {
                    CheckIsGameOver("You Die");
                }

                break;
            // Shows the overlay and sets its timer back to zero, so repeated hits extend it.
            case Enumerators.SectionObstacleType.Darkness:
                _darkness = true;
                _darknessTime = 0;
                SceneResourcesHolder.Instance.GetObject("Darkness").SetActive(true);
                break;
        }
    }

    /// <summary>
    /// With any invulnerability the dogs are pushed back; otherwise the run ends through
    /// CheckIsGameOver.
    /// </summary>
    private void onHellDogsCatch()
    {
        if (SpecialEffectsActivityManager.Instance.CheckEffectActivity(Enumerators.SpecialEffectType.Invulnerability) ||
        SpecialEffectsActivityManager.Instance.CheckEffectActivity(Enumerators.SpecialEffectType.CloudInvul) ||
        SpecialEffectsActivityManager.Instance.CheckEffectActivity(Enumerators.SpecialEffectType.WingsInvul))
        {
            _hellDogs.MoveToFullDistance();
        }
        else
        {
            CheckIsGameOver("You Die");
        }
    }

    /// <summary>
    /// Matches by enemy type, not by instance, so any attached enemy of the same type counts.
    /// </summary>
    private bool enemyAlreadyOnPlayer(Enemy enemy)
    {
        foreach (Enemy _enemy in _enemiesOnPlayer)
        {
            if (_enemy.enemyType == enemy.enemyType)
            {
                return true;
            }
        }

        return false;
    }

    public void OnBuyableRuneActivateByGUI(Enumerators.BuyableRuneType runeType)
    {
        // The rune enum's name goes through the same string path as a picked-up bonus, so it has
        // to parse through Enumerators.ToBonusType.
        activateBonus(runeType.ToString());
    }

    public bool CanShootFireBall()
    {
        // True only while plainly running and outside the candle condition, the same state in
        // which SetPlayerAction accepts ShootFireBall.
        return _playerAction == Enumerators.PlayerAction.Run && !Section.CandleCondition;
    }

    #region Win 

    /// <summary>
    /// Setting IsWin first makes the next Update run winUpdate instead of the normal run.
    /// </summary>
    public void StartWinMiniature()
    {
        IsWin = true;
        SceneGUImanager.ShowAllGUI(false);
        MainApp.Instance.StartExternalCoroutine(winOperation(), 0);
    }

    /// <summary>
    /// Scripted ending. New sections come out empty, the dogs fall back and input is blocked.
    /// Behind a white fade, the run's honey is banked, every obstacle in the loaded sections is
    /// destroyed, and the player is swapped for a bear. After the fade clears, the finish hole is
    /// made, and two seconds later the fog closes in and the camera animation plays.
    /// </summary>
    private IEnumerator winOperation()
    {
        RunnerRandomizer.Instance.GenerateEmptySections = true;

        _hellDogs.MoveToFullDistance();

        RunnerUserInputController.BlockUser = true;

        yield return MainApp.Instance.GlobalGUIManager.StartCoroutine("FadeIn", FadeTextureParams.WhiteDefault);

        // The run's honey is added to the lifetime total here, before the bear appears.
        MainApp.DataManager.PlayerStats.TotalHoneyDropsCount += RunnerConfig.CollectedHoneyDrops;

        // Every cell of every loaded section's obstacle table is destroyed, along with each
        // additive obstacle.
        foreach (Section currentSection in _sectionController.Sections)
        {
            var obstaclesArray = currentSection.ObstacleInfoArr;

            int rows = obstaclesArray.GetLength(0);
            int cols = obstaclesArray.GetLength(1);

            for (int currentRowIndex = 0; currentRowIndex < rows; ++currentRowIndex)
            {
                for (int currentColIndex = 0; currentColIndex < cols; ++currentColIndex)
                {
                    var currentObstacle = obstaclesArray[currentRowIndex, currentColIndex];

                    UnityEngine.Object.Destroy(currentObstacle.Obstacle);
                }
            }

            if (currentSection.AdditiveObstacle != null)
            {
                UnityEngine.Object.Destroy(currentSection.AdditiveObstacle.Obstacle);
            }
        }

        if (CryingJimmi != null)
        {
            UnityEngine.Object.Destroy(CryingJimmi.gameObject);
        }

        _playerTransform.gameObject.SetActive(false);

        // The bear spawns at the player's spot and becomes the transform winUpdate moves; the old
        // player is only deactivated.
        Transform _bear = Utilites.CreateObject(RunnerPrefabHolder.Instance.GetObjectByType("Bear", Enumerators.RunnerPrefabType.Other), _playerTransform.position).transform;

        _playerTransform = _bear;

        // The bear runs down lane 0.
        _visiblePlayerMoveLine = 0;

        Camera.main.fieldOfView = 40;

        yield return MainApp.Instance.GlobalGUIManager.StartCoroutine("FadeOut", FadeTextureParams.WhiteDefault);

        RunnerRandomizer.Instance.MakeFinishHole();

        yield return new WaitForSeconds(2f);

        RenderSettings.fogStartDistance = 0.01f;
        RenderSettings.fogEndDistance = 0.15f;

        Camera.main.animation.Play("CameraWin");
    }

    /// <summary>
    /// Waits 1.5 s, saves the run's honey as the new best if it beats the old one, fades to black,
    /// then switches to the chapter-complete comic.
    /// </summary>
    private IEnumerator finish()
    {
        yield return new WaitForSeconds(1.5f);

        if(MainApp.DataManager.PlayerStats.MaxHoneyDropsForOneRun < RunnerConfig.CollectedHoneyDrops)
        {
            MainApp.DataManager.PlayerStats.MaxHoneyDropsForOneRun = RunnerConfig.CollectedHoneyDrops;
        }

        yield return MainApp.Instance.GlobalGUIManager.StartCoroutine("FadeIn", FadeTextureParams.BlackDefault);

        RunnerConfig.ComicsTheme = Enumerators.ComicsType.ChapterOneComplete;

        MainApp.StateManager.ChangeApplicationState(Enumerators.ApplicationState.COMICS);
    }

    /// <summary>
    /// Moves the bear forward like Update moves the player, but with no collisions, lane glide or
    /// distance count. The camera uses the default offset, and sections advance when progress
    /// reaches 1.
    /// </summary>
    private void winUpdate()
    {
        if (!_playerAlive)
        {
            return;
        }

        // Reaching the finish-hole section plays the bear's jump and starts finish. Clearing
        // _playerAlive makes every later call return early, so this fires once, although the bear
        // still moves on this frame.
        if (_sectionController.GetCurrentSection().HasAdditiveObstacle(Enumerators.SectionObstacleType.FinishHole))
        {
            _playerTransform.GetChild(0).animation.Play("BearJump");

            MainApp.Instance.StartExternalCoroutine(finish(), 0);

            _playerAlive = false;
        }

        float distance = _playerSpeed * Time.deltaTime * TotalMultipliers();

        _playerTransform.Translate(Vector3.forward * distance);

        Vector3 camPos = _mainCameraTransform.position;
        camPos.z = _playerTransform.position.z + _cameraDistanceZDefault;
        _mainCameraTransform.position = camPos;

        Vector3 posPlayer = _playerTransform.position;
        posPlayer.x = (RunnerConfig.SectionWidth / RunnerConfig.LineCount) * _visiblePlayerMoveLine;
        posPlayer.y = 0.001f;
        _playerTransform.position = posPlayer;

        _playerMoveSectionProgress = (_playerTransform.position.z - _sectionController.GetCurrentSection().Position.z + RunnerConfig.SectionLength / 2) / RunnerConfig.SectionLength;

        if (_playerMoveSectionProgress >= 1)
        {
            _sectionController.NextSection();
        }
    }

    #endregion
}
