using System;
using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// The throttle: holding the touch speeds the rider up toward mSpeedMax, lifting it brakes
    /// toward mSpeedMin. Each change is announced through userPressed, also while the time scale
    /// is 0 (the speed missions freeze time until the first press), and to a transformed bike.
    /// </summary>
    public class GameInput : MonoBehaviour
    {
        public static GameInput gameInput;

        /// <summary>
        /// true when the touch goes down, false when it is lifted.
        /// </summary>
        public static event Action<bool> userPressed;

        /// <summary>
        /// Treats the touch as lifted until the finger really leaves the screen.
        /// </summary>
        public bool ForceMouseUp;

        public float acceleration = 60f;
        public float braking = 90f;

        bool isPressed;

        void Awake()
        {
            gameInput = this;
        }

        void Update()
        {
            if (LevelManager.levelManager.isGamePause)
            {
                return;
            }
            bool touch = Input.GetMouseButton(0);
            if (ForceMouseUp)
            {
                if (!touch)
                {
                    ForceMouseUp = false;
                }
                touch = false;
            }
            if (touch != isPressed)
            {
                isPressed = touch;
                MouseFirstClicked();
            }

            PlayerController player = PlayerController.playerController;
            float target = isPressed ? player.mSpeedMax : player.mSpeedMin;
            player.mSpeed = Mathf.MoveTowards(player.mSpeed, target, (isPressed ? acceleration : braking) * Time.deltaTime);
        }

        /// <summary>
        /// Announces the current touch state again, e.g. when the rider regains control after a
        /// skid.
        /// </summary>
        public void MouseFirstClicked()
        {
            PlayerController.playerController.isBrkCoro = !isPressed;
            UIManager.uiManager.brkActImg.color = isPressed ? Color.white : Color.red;
            // The transformed bike hears the press too (camera pull-in, its fast animation).
            if (PlayerController.playerController.isTransformerGoing)
            {
                if (isPressed)
                {
                    Transformer.instance.transformanble.IsInSpeed();
                }
                else
                {
                    Transformer.instance.transformanble.IsNotInSpeed();
                }
            }
            if (userPressed != null)
            {
                userPressed(isPressed);
            }
        }
    }
}
