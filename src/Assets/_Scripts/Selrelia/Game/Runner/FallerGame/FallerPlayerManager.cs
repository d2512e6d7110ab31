/*
 * Moves the faller player between cells of a line grid while it advances along z, and keeps the
 * camera a fixed z distance from it. FallerUserInput calls onUserInput, which picks a target cell
 * and starts a blend from the current position. UpdatePosition then advances that blend and the
 * forward motion each frame, and UpdateCameraPosition copies the new z. _positionChangeProgress is
 * shared by both paths: -1 means idle, and 0 to 1 means a move is under way.
 */
using Solvilor.UI;
using UnityEngine;

public class FallerPlayerManager
{
    private FallerUserInput _userInput;

    private FallerSectionsManager _sectionsManager;

    private Transform _cameraTransform;

    private Transform _playerTransform;

    /// <summary>
    /// Cell the current move started from; it becomes the target once a move finishes or passes its
    /// halfway point.
    /// </summary>
    private LogicalPosition _logicalPosFrom;

    private LogicalPosition _logicalPosTo;

    private Vector2 _positionFrom;

    private Vector2 _positionTo;

    private Vector2 _startPosition;

    /// <summary>
    /// Starts at 0, so the first frames blend from the start position to itself before settling at
    /// -1.
    /// </summary>
    private float _positionChangeProgress;

    #region PublicMembers
    #endregion

    #region ClassLifeCycles
    public FallerPlayerManager(FallerSectionsManager sectionsManager)
    {
        _sectionsManager = sectionsManager;

        // Logical cell (0, 0) sits half a cell left and one and a half cells down. With the
        // default 0.01 sizes, x 0 and 1 map to -0.005 and 0.005, and y 0 to 2 map to -0.015,
        // -0.005 and 0.005.
        _startPosition = new Vector2(-FallerConfig.LineSizeX * 0.5f, -FallerConfig.LineSizeY * 1.5f);

        _positionFrom = _positionTo = _startPosition;

        _userInput = new FallerUserInput();
        _userInput.OnUserInput += onUserInput;

        _cameraTransform = SceneResourcesHolder.Instance.GetObject("CameraParent").transform;
        _playerTransform = SceneResourcesHolder.Instance.GetObject("RunnerPlayer").transform;
        _playerTransform.position = _startPosition;
    }
    #endregion

    #region Properties
    public bool BlockUserInput
    {
        get
        {
            return _userInput.BlockUser;
        }

        set
        {
            _userInput.BlockUser = value;
        }
    }
    #endregion

    #region API
    public void Update()
    {
        UpdatePosition();
        UpdateCameraPosition();
        _userInput.Update();
    }

    public void UpdatePosition()
    {
        Vector3 pos = _playerTransform.position;

        if (_positionChangeProgress >= 0)
        {
            // At speed 1.5 a full move takes about 0.67 seconds; clamping to exactly 1 lets the
            // equality test below end it.
            _positionChangeProgress += FallerConfig.PlayerChangeLineSpeed * Time.deltaTime;
            if (_positionChangeProgress > 1)
            {
                _positionChangeProgress = 1f;
            }

            pos = Vector2.Lerp(_positionFrom, _positionTo, _positionChangeProgress);
        }

        if(_positionChangeProgress == 1)
        {
            _positionChangeProgress = -1;
            _logicalPosFrom = _logicalPosTo;
        }

        // Converting the blended Vector2 zeroed z, so z is rebuilt from the transform plus this
        // frame's fall.
        pos.z = _playerTransform.position.z + FallerConfig.PlayerFallBaseSpeed*Time.deltaTime;

        _playerTransform.position = pos;
    }

    public void UpdateCameraPosition()
    {
        Vector3 camPos = _cameraTransform.position;
        camPos.z = _playerTransform.position.z + FallerConfig.CameraDistance;
        _cameraTransform.position = camPos;
    }
    #endregion

    private void CheckCollision()
    {
        if (_logicalPosTo == _logicalPosFrom)
        {
            _sectionsManager.CheckCollision(_playerTransform.position.z, _logicalPosTo.x, _logicalPosTo.y);
            return;
        }

        _sectionsManager.CheckCollision(_playerTransform.position.z, _logicalPosFrom.x, _logicalPosFrom.y);
        _sectionsManager.CheckCollision(_playerTransform.position.z, _logicalPosTo.x, _logicalPosTo.y);
    }

    private void onUserInput(Enumerators.MoveType moveType)
    {
        // Input is ignored during the first half of a move. Past halfway the target becomes the
        // new origin, so the next step counts from it.
        if (_positionChangeProgress >= 0 && _positionChangeProgress < 0.5f)
        {
            return;
        }

        if (_positionChangeProgress >= 0.5f)
        {
            _logicalPosFrom = _logicalPosTo;
        }

        LogicalPosition nextPos = _logicalPosFrom;

        if ((moveType & Enumerators.MoveType.Right) == Enumerators.MoveType.Right)
        {
            nextPos.x += 1;
        }

        if ((moveType & Enumerators.MoveType.Left) == Enumerators.MoveType.Left)
        {
            nextPos.x -= 1;
        }

        if ((moveType & Enumerators.MoveType.Up) == Enumerators.MoveType.Up)
        {
            nextPos.y += 1;
        }

        if ((moveType & Enumerators.MoveType.Down) == Enumerators.MoveType.Down)
        {
            nextPos.y -= 1;
        }

        // Combined flags can move both axes at once. An axis whose result fails its check keeps
        // its old target, and if both fail the input is dropped.
        if (!nextPos.GoodX && !nextPos.GoodY)
        {
            return;
        }

        if (nextPos.GoodX)
        {
            _positionTo.x = _startPosition.x + nextPos.x * FallerConfig.LineSizeX;
            _logicalPosTo.x = nextPos.x;
        }

        if (nextPos.GoodY)
        {
            _positionTo.y = _startPosition.y + nextPos.y * FallerConfig.LineSizeY;
            _logicalPosTo.y = nextPos.y;
        }

        // Starting from the actual position lets a move that interrupts another continue without a
        // jump.
        _positionFrom = _playerTransform.position;

        _positionChangeProgress = 0;
    }
}
