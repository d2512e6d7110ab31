/*
 * Turns a mouse or touch drag into MoveType direction flags and raises OnUserInput once per drag.
 * The owner must call Update every frame: a press records the start point, and each held frame
 * compares the current point against it. After one event, further checks are suppressed until
 * release.
 */
using UnityEngine;

public class FallerUserInput 
    {
        public delegate void OnUserInputDelegate(Enumerators.MoveType moveType);

        public event OnUserInputDelegate OnUserInput;

        #region PUBLIC_MEMBERS

        public bool BlockUser = false;
        #endregion

        #region PRIVATE_MEMBERS

        private Vector2 _startTouchPosition;
        private Vector2 _endTouchPosition;
        private bool _waitingForFingerRelease;
        private float minimumTouchDelta = 50;

        public FallerUserInput()
        {
            calculateTouchDelta();
        }

        #endregion

        #region PUBLIC_METHODS

        #endregion

        #region PRIVATE_METHODS

        void calculateTouchDelta()
        {
            // Integer division: a 1080-pixel-wide screen gives 135, and so does 1085. This
            // replaces the initial 50.
            minimumTouchDelta = Screen.width / 8;
        }



        public void Update()
        {

            if (Input.GetMouseButtonUp(0))
            {
                _waitingForFingerRelease = false;
            }

            if (Input.GetMouseButtonDown(0))
            {
                _startTouchPosition = getTouchPosition();
            }
            if (Input.GetMouseButton(0) && !_waitingForFingerRelease)
            {
                _endTouchPosition = getTouchPosition();
                checkInput();
            }
        }

        void checkInput()
        {
            // Worked case at threshold 135: a drag of 120 right and 80 up is about 144 long, so it
            // passes. Each axis then needs 45, both qualify, and the result is Right | Up = 10.
            // Two axes each below a third cannot reach the full threshold, so a passing drag
            // always sets at least one flag.
            if (Vector2.Distance(_startTouchPosition, _endTouchPosition) < minimumTouchDelta)
                return;

            var deltaX = Mathf.Abs(_endTouchPosition.x - _startTouchPosition.x);
            var deltaY = Mathf.Abs(_endTouchPosition.y - _startTouchPosition.y);

            Enumerators.MoveType moveType = Enumerators.MoveType.None;
            if (deltaX >= minimumTouchDelta / 3)
            {
                if (_startTouchPosition.x > _endTouchPosition.x)
                {
                    moveType |= Enumerators.MoveType.Left;
                }
                else
                {
                    moveType |= Enumerators.MoveType.Right;
                }
            }

            if (deltaY >= minimumTouchDelta / 3)
            {
                if (_startTouchPosition.y > _endTouchPosition.y)
                {
                    moveType |= Enumerators.MoveType.Down;
                }
                else
                {
                    moveType |= Enumerators.MoveType.Up;
                }
            }

            // The event is invoked without a null check, so a handler must be subscribed before
            // the first qualifying drag.
            OnUserInput(moveType);
          
            _waitingForFingerRelease = true;
        }

        Vector3 getTouchPosition()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                return Input.touches[0].position;
            }

            return Input.mousePosition;
        }

        #endregion
    }
