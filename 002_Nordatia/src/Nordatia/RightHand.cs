/*
 * On enable, registers this transform as the right or left hand on the shared HandsBehaviour
 * instance, chosen by isRightHand.
 */
using UnityEngine;

namespace Nordatia
{
    public class RightHand : MonoBehaviour
    {
        public Transform myTrnasform;
        public bool isRightHand = false;

        private void Awake()
        {
            // Awake runs before OnEnable, so the transform is set before registration.
            myTrnasform = GetComponent<Transform>();
        }

        void OnEnable()
        {
            if (isRightHand)
            {
                HandsBehaviour.handsBehaviour.rightHand = myTrnasform;
            }
            else
            {
                HandsBehaviour.handsBehaviour.leftHand = myTrnasform;
            }
        }

    }
}
