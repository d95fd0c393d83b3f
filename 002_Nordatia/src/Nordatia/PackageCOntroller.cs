using UnityEngine;
using PathologicalGames;

namespace Nordatia
{
    public class PackageController : MonoBehaviour
    {
        public bool useDoubleHand = false;
        /// <summary>
        /// Cached in Awake so later calls avoid the transform lookup.
        /// </summary>
        public Transform myTransform;
        public bool isPassanger;
        public BikeName playerBike;
        /// <summary>
        /// SetPoistions makes it kinematic with no interpolation so physics does not move the
        /// parented object; nothing in this class turns that back off.
        /// </summary>
        public Rigidbody myRIgid;

        public PackageName currentPackageName;
        public bool isOneHand;

        public Animator myAnimator;
        public RagDollChar ragDoll;

        public PackagePositions packagePositions = new PackagePositions();
        public PackageRotations packageRotations = new PackageRotations();

        /// <summary>
        /// The animator is disabled first so it no longer drives the bones the ragdoll takes over.
        /// </summary>
        public void ActivateRagDoll()
        {
            myAnimator.enabled = false;
            ragDoll.activateRagDoll(true);
        }

        void Awake () {
            myTransform = transform;
        }

        void Start()
        {
            // For a passenger on the main bike, Start fires red_bike here, and the SetPoistions
            // call that follows fires it again.
            if (isPassanger)
            {
                if (PlayerController.playerController.myBikeName == BikeName.mainBike)
                {
                    myAnimator.SetTrigger("red_bike");
                }
            }
            // On first activation OnEnable has already run SetPoistions, so this second call
            // applies the pose again using the state at Start time.
            SetPoistions();
        }

        /// <summary>
        /// Runs on every activation, including reuse, so the object picks up the current bike and
        /// transformer state.
        /// </summary>
        void OnEnable()
        {
            SetPoistions();
        }

        /// <summary>
        /// The slot is chosen by playerBike from the last SetPoistions call together with the
        /// current transformer state; any bike outside these three cases records nothing.
        /// </summary>
        void Update()
        {
            if (!toDo)
                return;

            switch (playerBike)
            {
                case BikeName.mainBike:
                    if (!PlayerController.playerController.isTransformerGoing)
                    {
                        packagePositions.mainBike = myTransform.localPosition;
                        packageRotations.mainBikeRotation = myTransform.localEulerAngles;
                    }
                    else
                    {
                        packagePositions.mainBoyTransform = myTransform.localPosition;
                        packageRotations.mainBoyTransformerRotation = myTransform.localEulerAngles;
                    }
                    break;

                case BikeName.ktmBike:
                    if (!PlayerController.playerController.isTransformerGoing)
                    {
                        packagePositions.ktmBike = myTransform.localPosition;
                        packageRotations.ktmBikeRotation = myTransform.localEulerAngles;
                    }
                    else
                    {
                        packagePositions.ktmBikeTransom = myTransform.localPosition;
                        packageRotations.ktmBikeTransomerRotation = myTransform.localEulerAngles;
                    }
                    break;

                case BikeName.bull:
                    if (!PlayerController.playerController.isTransformerGoing)
                    {
                        packagePositions.bullBike = myTransform.localPosition;
                        packageRotations.bullBikeRotation = myTransform.localEulerAngles;
                    }
                    else
                    {
                        packagePositions.bulLTrnasform = myTransform.localPosition;
                        packageRotations.bulLTrnasformerRotation = myTransform.localEulerAngles;
                    }
                    break;
            }
        }

        /// <summary>
        /// The argument is always overwritten from PlayerController.isTransformerGoing, so the
        /// value a caller passes has no effect.
        /// </summary>
        public void SetPoistions(bool isTrnasform = false)
        {
            playerBike = PlayerController.playerController.myBikeName;
            if (PlayerController.playerController.isTransformerGoing)
                isTrnasform = true;
            else
                isTrnasform = false;

            if(!isTrnasform)
                myTransform.parent = PlayerController.playerController.myChildSChild;
            else
            {
                // In transformer mode, bull and ktm bikes mount on setPackageForPassanger, and
                // every other bike mounts on setPlayerModelOn.
                if (PlayerController.playerController.myBikeName == BikeName.bull || PlayerController.playerController.myBikeName == BikeName.ktmBike)
                    myTransform.parent = Transformer.instance.setPackageForPassanger;
                else
                    myTransform.parent = Transformer.instance.setPlayerModelOn;
            }
            myRIgid.interpolation = RigidbodyInterpolation.None;
            myRIgid.isKinematic = true;

            // A bike name outside these cases keeps its new parent but leaves the local pose
            // unchanged.
            switch (playerBike)
            {
                case BikeName.mainBike:
                    if (isPassanger)
                    {
                        myAnimator.SetTrigger("red_bike");
                        // A passenger gets the per-bike trigger plus a bool that switches it into
                        // or out of the transformer pose.
                        myAnimator.SetBool("red_transform", isTrnasform);
                    }
                    if (!isTrnasform)
                    {
                        myTransform.localPosition = packagePositions.mainBike;
                        myTransform.localRotation = Quaternion.Euler(packageRotations.mainBikeRotation);
                    }
                    else
                    {
                        myTransform.localPosition = packagePositions.mainBoyTransform;
                        myTransform.localRotation = Quaternion.Euler(packageRotations.mainBoyTransformerRotation);
                    }
                    break;


                case BikeName.ktmBike:
                    if (isPassanger)
                    {
                        myAnimator.SetTrigger("ktm_bike");
                        myAnimator.SetBool("ktm_trans", isTrnasform);
                    }
                    if (!isTrnasform)
                    {
                        myTransform.localPosition = packagePositions.ktmBike;
                        myTransform.localRotation = Quaternion.Euler(packageRotations.ktmBikeRotation);
                    }
                    else
                    {
                        myTransform.localPosition = packagePositions.ktmBikeTransom;
                        myTransform.localRotation = Quaternion.Euler(packageRotations.ktmBikeTransomerRotation);
                    }
                    break;

                case BikeName.bull:
                    if (isPassanger)
                    {
                        myAnimator.SetTrigger("bull_bike");
                        myAnimator.SetBool("bull_trnasfrom", isTrnasform);
                    }
                    if (!isTrnasform)
                    {
                        myTransform.localPosition = packagePositions.bullBike;
                        myTransform.localRotation = Quaternion.Euler(packageRotations.bullBikeRotation);
                    }
                    else
                    {
                        myTransform.localPosition = packagePositions.bulLTrnasform;
                        myTransform.localRotation = Quaternion.Euler(packageRotations.bulLTrnasformerRotation);
                    }
                    break;
            }
        }

        /// <summary>
        /// Values count up from None = 0, and Unity serializes enums by their integer, so inserting
        /// or reordering entries changes what saved fields refer to.
        /// </summary>
        public enum PackageName
        {
            None,
            Case, 
            Chicken_nugget,
            Crown, 
            Donuts, 
            Sword, 
            Atv_Wheel, 
            Car_keys, 
            E_phone, 
            Evacute_board, 
            Evidence, 
            ExamPaper, 
            Fuse_box, 
            Glasses, 
            Meidcal_kit, 
            Milk_can, 
            Money, 
            Rope,
            Water_bottle,
            Man_airport,
            Transformer_Kid,
            Fansi_evidence,
            Gangster,
            Stolen_crown,
            Granny,
            Yoyo,
            Heart_box,
            Gun,
            Dolphine,
            Thrust,
            Bomb,
            AK47,
            Package_A,
            Test
        }

        /// <summary>
        /// Off by default; when on, Update overwrites the stored poses every frame.
        /// </summary>
        public bool toDo = false;
    }
}
