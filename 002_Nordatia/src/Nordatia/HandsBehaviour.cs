using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// The rider's throwing hands. It plays the throw on the rider's animator and, when the hand
    /// lets go (releaseDelay later), hands the bone to BoneController.throwBone or the package to
    /// PackageActivator.ThrowOfPackage, the only callers of those two.
    /// Its Awake must run before the RightHand components register their hands.
    /// </summary>
    public class HandsBehaviour : MonoBehaviour
    {
        public static HandsBehaviour handsBehaviour;

        public Transform rightHand;
        public Transform leftHand;

        /// <summary>
        /// True when the last bone was thrown by the left hand; it then flies to the right
        /// (BoneController) and the dog runs to that side of it (DogController).
        /// </summary>
        public bool leftThrown;

        public Animator myAnimator;

        /// <summary>
        /// Game seconds from the start of the throw to the release.
        /// </summary>
        public float releaseDelay = 0.2f;

        int throwBoneLeft = Animator.StringToHash("throw_bone_left");
        int throwBoneRight = Animator.StringToHash("throw_bone_right");
        int throwOneHand = Animator.StringToHash("throw_one_hand");
        int throwTwoHands = Animator.StringToHash("throw_two_hands");

        void Awake()
        {
            handsBehaviour = this;
        }

        /// <summary>
        /// Takes the bone in the hand on the rider's side of the road (left hand on the left
        /// half), so it is thrown across toward the middle.
        /// </summary>
        public void ThrowBone()
        {
            BoneController bone = BoneController.boneCOntroller;
            leftThrown = PlayerController.playerController.myTransform.position.x < 0f;
            Transform hand = leftThrown ? leftHand : rightHand;
            bone.gameObject.SetActive(true);
            bone.myTransform.parent = hand;
            bone.myTransform.localPosition = Vector3.zero;
            SetTrigger(leftThrown ? throwBoneLeft : throwBoneRight);
            CancelInvoke("ReleaseBone");
            Invoke("ReleaseBone", releaseDelay);
        }

        /// <summary>
        /// The package stays where it rides; the arm swing plays and the package leaves at the
        /// release; isOneHand picks the one- or two-handed throw.
        /// </summary>
        public void throwPackage(bool isOneHand, PackageController package)
        {
            SetTrigger(isOneHand ? throwOneHand : throwTwoHands);
            CancelInvoke("ReleasePackage");
            Invoke("ReleasePackage", releaseDelay);
        }

        void ReleaseBone()
        {
            BoneController.boneCOntroller.throwBone();
        }

        void ReleasePackage()
        {
            PackageActivator.packageActivator.ThrowOfPackage();
        }

        void SetTrigger(int trigger)
        {
            if (myAnimator != null)
            {
                myAnimator.SetTrigger(trigger);
            }
        }
    }
}
