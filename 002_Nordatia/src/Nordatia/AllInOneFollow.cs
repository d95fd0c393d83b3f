/*
 * Keeps this object at the followed transform's position with x pinned to 0, and changes the
 * animator's playback speed with the player's press state. OnEnable adds the GameInput.userPressed
 * handler and OnDisable removes it. The handler stops any running speed change and starts a new
 * one toward 1 when pressed or 1.5 when released.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Nordatia
{
    public class AllInOneFollow : MonoBehaviour
    {
        public Transform followTransform;
        Vector3 myPos;
        Transform myTransform;
        public Animator myAnimator;
        bool keepRunning;
        IEnumerator speedChangerRoutine;
        // Start is called before the first frame update
        void Start()
        {
            myTransform = GetComponent<Transform>();
        }
        /// <summary>
        /// Starts from the animator's current speed, so a change that was interrupted halfway
        /// continues from where it stopped.
        /// </summary>
        IEnumerator speedCHanger(float targetSpeed)
        {
            yield return new WaitForSeconds(0.2f);
            var speed = myAnimator.speed;
            keepRunning = true;
            // An older loop is stopped when the next change starts, also during its 0.2 s wait. Each
            // frame closes deltaTime/2 of the gap, about 0.8% at 60 fps.
            while (speed != targetSpeed && keepRunning)
            {
                speed = Mathf.Lerp(speed, targetSpeed, Time.deltaTime / 2);
                myAnimator.speed = speed;
                yield return 0;
            }
        }
        void OnEnable()
        {
            GameInput.userPressed += GameInput_userPressed;
        }

        private void GameInput_userPressed(bool isPressed)
        {
            // Only one speed change runs at a time.
            if (speedChangerRoutine != null)
            {
                StopCoroutine(speedChangerRoutine);
            }
            if (isPressed)
            {
                keepRunning = false;
                speedChangerRoutine = speedCHanger(1f);
                StartCoroutine(speedChangerRoutine);
            }
            else
            {
                keepRunning = false;
                speedChangerRoutine = speedCHanger(1.5f);
                StartCoroutine(speedChangerRoutine);
            }
        }
        void OnDisable()
        {
            GameInput.userPressed -= GameInput_userPressed;
        }

        // Update is called once per frame
        void Update()
        {
            if (followTransform != null)
            {
                myPos = followTransform.position;
                // Zeroing x keeps the object at x = 0 while it tracks the target's y and z.
                myPos.x = 0;
                myTransform.position = myPos;
            }
        }
    }
}
