using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// Ragdoll of the rider (PlayerController.ragDoll) or of a passenger package
    /// (PackageController.ragDoll). On a crash or a passenger throw its bodies leave the animation
    /// and fly as physics; ResetRagDollChar puts everything back as it was at that moment.
    /// </summary>
    public class RagDollChar : MonoBehaviour
    {
        public Transform myTransform;
        /// <summary>
        /// The character's animator, off while the ragdoll is loose.
        /// </summary>
        public Animator myAnimator;
        /// <summary>
        /// The ragdoll's bodies, kinematic while animated.
        /// </summary>
        public Rigidbody[] bodies = new Rigidbody[0];

        bool isActive;
        bool detached;
        Transform savedParent;
        Vector3 savedLocalPosition;
        Quaternion savedLocalRotation;
        Vector3[] bodyPositions;
        Quaternion[] bodyRotations;

        void Awake()
        {
            myTransform = transform;
        }

        /// <summary>
        /// Cuts the ragdoll loose and throws it on with the bike's speed. The rider (false) is
        /// detached from the player and flies forward at half the speed; a passenger (true) stays
        /// under its package, which PackageActivator restores, and its bodies fly at a third.
        /// </summary>
        public void activateRagDoll(bool isPassanger)
        {
            if (isActive)
            {
                return;
            }
            isActive = true;
            myAnimator.enabled = false;
            bodyPositions = new Vector3[bodies.Length];
            bodyRotations = new Quaternion[bodies.Length];
            for (int i = 0; i < bodies.Length; i++)
            {
                bodyPositions[i] = bodies[i].transform.localPosition;
                bodyRotations[i] = bodies[i].transform.localRotation;
            }
            if (!isPassanger)
            {
                savedParent = myTransform.parent;
                savedLocalPosition = myTransform.localPosition;
                savedLocalRotation = myTransform.localRotation;
                myTransform.parent = null;
                detached = true;
            }
            float forward = PlayerController.playerController.mSpeed * (isPassanger ? 0.33f : 0.5f);
            for (int i = 0; i < bodies.Length; i++)
            {
                bodies[i].isKinematic = false;
                bodies[i].interpolation = RigidbodyInterpolation.Interpolate;
                bodies[i].velocity = new Vector3(0f, isPassanger ? 8f : 12f, forward);
            }
        }

        /// <summary>
        /// Makes the bodies kinematic again and restores the poses (and the rider's parent) saved
        /// when the ragdoll went loose; does nothing if it is not loose.
        /// </summary>
        public void ResetRagDollChar()
        {
            if (!isActive)
            {
                return;
            }
            isActive = false;
            for (int i = 0; i < bodies.Length; i++)
            {
                bodies[i].velocity = Vector3.zero;
                bodies[i].isKinematic = true;
                bodies[i].interpolation = RigidbodyInterpolation.None;
                bodies[i].transform.localPosition = bodyPositions[i];
                bodies[i].transform.localRotation = bodyRotations[i];
            }
            if (detached)
            {
                detached = false;
                myTransform.parent = savedParent;
                myTransform.localPosition = savedLocalPosition;
                myTransform.localRotation = savedLocalRotation;
            }
            myAnimator.enabled = true;
        }
    }
}
