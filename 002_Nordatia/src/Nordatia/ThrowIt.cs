/*
 * Launches this rigidbody toward the helicopter's child transform on the first physics step after
 * each enable, then limits its forward and upward speed on every physics step. OnEnable and
 * OnDisable both raise the throw flag, and FixedUpdate clears it once, detaching the object and
 * making it non-kinematic before it sets the velocity. The launch speed uses the projectile range
 * formula for a fixed 45-degree angle, is scaled up, and is then held back by the per-axis caps.
 */
using UnityEngine;

namespace Nordatia
{
    public class ThrowIt : MonoBehaviour
    {
        /// <summary>
        /// Points to whichever instance ran Awake most recently.
        /// </summary>
        public static ThrowIt throwIt;
        public Transform myTransform;
        public Rigidbody myRigid;
        public Animator myAnim;
        Vector3 tempPos;
        bool toTHrow;
        bool isDone;
        public Transform helicopterTrans;
        public LayerMask myAvoiderLayer;
        public LayerMask myHelilayer;
        void Awake()
        {
            myRigid = GetComponent<Rigidbody>();
            myTransform = GetComponent<Transform>();
            tempPos = myTransform.localPosition;
            throwIt = this;
        }
        void OnEnable()
        {
            toTHrow = true;
            myTransform.parent = null;
            myRigid.constraints = RigidbodyConstraints.None;
        }

        private void ResetMe()
        {
            toTHrow = true;
        }
        void FixedUpdate()
        {
            if (toTHrow)
            {
                toTHrow = false;
                myTransform.parent = null;
                myRigid.isKinematic = false;
                myRigid.interpolation = RigidbodyInterpolation.Interpolate;
                Vector3 velocity = HelicopterController.Helicopter.myChild.position - myTransform.position;
                float y = velocity.y;
                velocity.y = 0;
                float xz = velocity.magnitude;
                isDone = false;
                // At 45 degrees Tan is 1 and Sin(2 * angle) is 1, so the vertical component equals
                // the horizontal distance and v reduces to Sqrt(xz * g).
                float angle = 45 * Mathf.Deg2Rad;
                velocity.y = xz * Mathf.Tan(angle);
                // Adds the height difference to the range. For example, 8 units across and 2 up
                // gives xz of 10, and with gravity 9.81 v is about 9.9 before the 2500 scale.
                xz += y / Mathf.Tan(angle);
                float v = Mathf.Sqrt(xz * Physics.gravity.magnitude / Mathf.Sin(2 * angle));
                myTransform.parent = null;
                // x is zeroed after the vertical part is set, so the launch direction lies only in
                // the y-z plane.
                velocity.x = 0;
                myRigid.velocity = v * velocity.normalized * 2500;
            }
            // These caps only limit positive z and y speed; falling or backward motion passes
            // through unchanged.
            if (myRigid.velocity.z > 150)
            {
                myRigid.velocity = new Vector3(myRigid.velocity.x, myRigid.velocity.y, 150);
            }
            if (myRigid.velocity.y > 22)
            {
                myRigid.velocity = new Vector3(myRigid.velocity.x, 22, myRigid.velocity.z);
            }
            if (!isDone)
            {
                if (PlayerController.playerController.myTransform.position.z - myTransform.position.z < -10)
                {
                }
            }
        }
        void OnDisable()
        {
            ResetMe();
        }
    }
}
