/*
 * Creates and manages the package the player throws. Awake instantiates the package prefab named
 * by the level data and caches its PackageController and ThrowSimulation. Start snapshots the
 * package's parent, local pose and interpolation, and registers with LevelManager, so Restart can
 * put the package back into that held state. The throw flow runs StartThrowOfPackage through
 * HandsBehaviour. ThrowOfPackage then activates the simulation with a flag that says whether the
 * player shares the helicopter's lane. isThrowProper judges the UI slider against a window picked
 * by UIManager.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Nordatia
{
    public class PackageActivator : MonoBehaviour, IRestartGame
    {
        #region Public Fields

        /// <summary>
        /// Static handle for other scripts; it is assigned in Awake.
        /// </summary>
        public static PackageActivator packageActivator;

        public Transform currentActivePackage;

        public ThrowSimulation throwSImulation;

        public PackageController myPackageController;

        public List<Transform> allPackages;

        string[] allPackageNamesInString;

        public int currentIndexOfPackage;

        public Transform pkgParent;

        public Vector3 pkgLocalPosition;
        public Quaternion pkgLocalROtation;
        public RigidbodyInterpolation pkgInterpolation;

        public Vector3 velocityZero = Vector3.zero;

        #endregion

        #region Public Methods

        void Awake()
        {
            packageActivator = this;

            // Loads the Transform prefab from Resources under Packages/new/, named by the level's
            // PackageToSpawn value, and instantiates it.
            currentActivePackage = Instantiate(Resources.Load("Packages/new/" + LevelDataLoader.levelDataLoader.myLevelData.PackageToSpawn.ToString(), typeof(Transform))) as Transform;
            throwSImulation = currentActivePackage.GetComponent<ThrowSimulation>();
            myPackageController = currentActivePackage.GetComponent<PackageController>();
        }
        /// <summary>
        /// Must run after Awake has set myPackageController. Restart restores exactly these values,
        /// so the snapshot is the package's pose as first spawned.
        /// </summary>
        void initPackage()
        {
            pkgParent = myPackageController.myTransform.parent;
            pkgLocalPosition = myPackageController.myTransform.localPosition;
            pkgLocalROtation = myPackageController.myTransform.localRotation;
            pkgInterpolation = myPackageController.myRIgid.interpolation;
        }

        /// <summary>
        /// Called through IRestartGame by LevelManager. It reattaches the package to its saved
        /// parent and pose and clears its motion.
        /// </summary>
        public void Restart()
        {
            myPackageController.gameObject.SetActive(true);

            myPackageController.myTransform.parent = pkgParent;
            myPackageController.myTransform.localPosition = pkgLocalPosition;
            myPackageController.myTransform.localRotation = pkgLocalROtation;

            myPackageController.myRIgid.interpolation = pkgInterpolation;
            myPackageController.myRIgid.velocity = velocityZero;
            myPackageController.myRIgid.constraints = RigidbodyConstraints.None;
            // Turns the package kinematic again, so it moves with its parent instead of under
            // physics until the next throw.
            myPackageController.myRIgid.isKinematic = true;

            if (myPackageController.isPassanger)
                myPackageController.ragDoll.ResetRagDollChar();
        }

        // Use this for initialization
        void Start()
        {
            UIManager.uiManager.PackageUiButtonsForTest.SetActive(false);
            initPackage();
            // Registering here lets LevelManager call Restart on a game restart.
            LevelManager.levelManager.RestartGameObjects.Add(this);
        }

        /// <summary>
        /// Hides the current package, steps the index forward or back with wraparound, shows the
        /// new one and re-caches its components.
        /// </summary>
        public void Changepackage(bool isReverse = false)
        {
            allPackages[currentIndexOfPackage].gameObject.SetActive(false);

            if (!isReverse)
            {
                currentIndexOfPackage++;

                // Example with 3 packages: index 2 moving forward becomes 0, and index 0 moving
                // back becomes 2.
                if (currentIndexOfPackage > allPackages.Count - 1) currentIndexOfPackage = 0;
            }
            else
            {
                currentIndexOfPackage--;

                if (currentIndexOfPackage < 0) currentIndexOfPackage = allPackages.Count - 1;
            }
            allPackages[currentIndexOfPackage].gameObject.SetActive(true);
            currentActivePackage = allPackages[currentIndexOfPackage];
            myPackageController = currentActivePackage.GetComponent<PackageController>();
            throwSImulation = currentActivePackage.GetComponent<ThrowSimulation>();
            UIManager.uiManager.newPackageUiTM.text = (allPackageNamesInString[currentIndexOfPackage + 1]);
        }

        public void ActivateRagDoll()
        {
            myPackageController.ActivateRagDoll();
        }
		
        public void ActivateNonRagDoll()
        {
            myPackageController.myRIgid.interpolation = RigidbodyInterpolation.Interpolate;
            myPackageController.myRIgid.isKinematic = false;
            myPackageController.myTransform.parent = null;
            // Launch velocity goes up by 10 and forward by 30% of the player's speed. For example,
            // at speed 50 the velocity is (0, 10, 15). The torque spins the package about the
            // vertical axis.
            myPackageController.myRIgid.velocity = new Vector3(0, 10, PlayerController.playerController.getspeed()*0.3f);
            myPackageController.myRIgid.AddTorque(new Vector3(0,25,0));
        }

        public void StartThrowOfPackage()
        {
            // Passes the package's one-hand setting and its controller to HandsBehaviour, which
            // performs the throw animation.
            HandsBehaviour.handsBehaviour.throwPackage(myPackageController.isOneHand, myPackageController);
        }

        public void ThrowOfPackage()
        {
            // No throw once the game is over, won, or the player has crashed.
            if (LevelManager.levelManager.isGameOver() || LevelManager.levelManager.isGameWon() || LevelManager.levelManager.IsPlayerCrash) return;

            // The simulation is told whether the player is in the helicopter's lane when the throw
            // happens.
            if (PlayerController.playerController.getPlayerLane() == HelicopterController.Helicopter.currentHeliLane)
            {
                throwSImulation.Activate(true);
            }
            else
            {
                throwSImulation.Activate(false);
            }
        }

        /// <summary>
        /// Returns true only when the slider value lies inside the window for the current
        /// randomSliderHeli case: 0 uses (0.75, 0.83], 1 uses (0.53, 0.62], 2 uses (0.35, 0.44] and
        /// 3 uses (0.53, 0.83]. Any other case returns false.
        /// </summary>
        public bool isThrowProper()
        {
            bool retVal = false;

           

            float currentSliderVal = UIManager.uiManager.activeSlider.value;

            switch (UIManager.uiManager.randomSliderHeli)
            {
                case 0:
                    // Example for case 0: 0.80 passes, while 0.84 and 0.70 both return false.
                    if (currentSliderVal > 0.75f && currentSliderVal <= 0.83f)
                    {
                        retVal = true;
                    }
                    else if(currentSliderVal > 0.83f)
                    {
                        retVal = false;
                    }
                    else
                    {
                        retVal = false;
                    }

                    break;
                case 1:
                    if (currentSliderVal > 0.53f && currentSliderVal <= 0.62)
                    {
                        retVal = true;
                    }
                    else if (currentSliderVal > 0.61)
                    {
                        retVal = false;
                    }
                    else
                    {
                        retVal = false;
                    }
                    break;
                case 2:
                    if (currentSliderVal > 0.35f && currentSliderVal <= 0.44)
                    {
                        retVal = true;
                    }
                    else if (currentSliderVal > 0.36)
                    {
                        retVal = false;
                    }
                    else
                    {
                        retVal = false;
                    }

                    break;
                case 3:
                    if (currentSliderVal > 0.53f && currentSliderVal <= 0.83f)
                    {
                        retVal = true;
                    }
                    else if (currentSliderVal > 0.36)
                    {
                        retVal = false;
                    }
                    else
                    {
                        retVal = false;
                    }
                    break;
            }
            return retVal;
        }

        #endregion
    }
}
