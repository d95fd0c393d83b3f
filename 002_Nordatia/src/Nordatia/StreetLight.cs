/*
 * Places a street light on the right or left roadside, registers it with StreetLightManager while
 * shown, and can be knocked flying when exploded. Awake caches components and sets up a kinematic
 * trigger. Each enable calls SetUp to place and show or hide the light. Each disable resets an
 * exploded light and drops it from the manager's list.
 */
using UnityEngine;

namespace Nordatia{
	[RequireComponent(typeof(Rigidbody))]
	public class StreetLight : MonoBehaviour,IExplosion {
    Transform myTransform;
    MeshRenderer myRnederer;
    BoxCollider myCOllider, myCOlliderLeft,myColliderRight;
    public bool isTutsWithMarker;
    /// <summary>
    /// Right and left placements mirror each other in x; the right one faces yaw 180, the left yaw
    /// 0.
    /// </summary>
    Vector3 rightPosition = new Vector3(13.7f, 0.4f, 50);
    Vector3 leftPosition = new Vector3(-13.7f, 0.4f, 50);
    Vector3 rightRot = new Vector3(-90, 180, 0);
    Vector3 leftRot = new Vector3(-90, 0, 0);
    public bool isOn;
    private bool isEnable;
    Rigidbody myRigid;
    private bool isExploded;
    BoxCollider boxColl;
   
    /// <summary>
    /// isEnable records that SetUp added this light, so removal happens only for lights that were
    /// registered.
    /// </summary>
    void OnDisable()
    {
        ResetData();
        if (isEnable)
        {
            StreetLightManager.streetLightManager.allActiveStreetLights.Remove(this);
        }
        isEnable = false;
    }

    /// <summary>
    /// Hides the light and stops collisions without deactivating it, so OnDisable and its list
    /// removal do not run.
    /// </summary>
    public void Disable()
    {
        myRnederer.enabled = false;
        myCOllider.enabled = false;
    }

   
    void OnEnable()
    {
                SetUp();
    }

    public void SetUp()
    {
        myRnederer = GetComponent<MeshRenderer>();
        myCOllider = GetComponent<BoxCollider>();
        

        // Shown only while the manager reports active or for the tutorial light. Otherwise
        // renderer and collider stay off and the light is not registered.
        if (StreetLightManager.streetLightManager.isActive() || isTutsWithMarker)
        {
            int side = Random.Range(0, 2);
            if (isTutsWithMarker)
            {
                side = 0;
            }
            else if (StreetLightManager.streetLightManager.currentIndexOfTus() % 2 == 0)
                side = 0;
            else
                side = 1;

            // side == 0 puts the light on the right at x 13.7, facing 180. side == 1 puts it on the left
            // at x -13.7. The tutorial light always goes right. Otherwise the parity of
            // currentIndexOfTus decides.
            myTransform.localPosition = side == 0 ? rightPosition : leftPosition;
            myTransform.localRotation = side == 0 ? Quaternion.Euler(rightRot) : Quaternion.Euler(leftRot);


            StreetLightManager.streetLightManager.allActiveStreetLights.Add(this);
            isEnable = true;
            myRnederer.enabled = true;
            if (!myCOllider.enabled)
            {
                myCOllider.enabled = true;
            }
        }
        else
        {
            myRnederer.enabled = false;
            myCOllider.enabled = false;
        }
    }


    
    

    public bool isStatic { get; set; }

    /// <summary>
    /// Only an exploded light needs restoring. Physics goes back to a kinematic trigger with the
    /// same collider box as Awake, and the light returns to right-facing rotation at local (19,
    /// 0.4, 21.2).
    /// </summary>
    private void ResetData()
    {
        if (isExploded)
        {

            myRigid.isKinematic = true;
            myRigid.collisionDetectionMode = CollisionDetectionMode.Continuous;
            myCOllider.isTrigger = true;

            myCOllider.center = new Vector3(2.0f, 0.009859375f, 9.267009f);
            myCOllider.size = new Vector3(4.91f, 2.105894f, 5.992353f);
            isOn = true;
          isExploded = false;
          myTransform.localRotation = Quaternion.Euler(-90,180,0);
            myTransform.localPosition = new Vector3(19,0.4f,21.2f);
        }
    }
    void Awake()
    {
        myTransform = GetComponent<Transform>();
        myRnederer = GetComponent<MeshRenderer>();
        myCOllider = GetComponent<BoxCollider>();
        myRigid = GetComponent<Rigidbody>();
        myRigid.isKinematic = true;
        myRigid.collisionDetectionMode = CollisionDetectionMode.Continuous;
        myCOllider.isTrigger = true;
        myCOllider.center = new Vector3(2.0f,0.009859375f,9.267009f);
        myCOllider.size = new Vector3(4.91f,2.105894f,5.992353f);
        myRigid.velocity = Vector3.zero;
        isOn = true;
    }

    /// <summary>
    /// Ignored after the first call until ResetData clears isExploded. Sideways speed is four times
    /// local x, so a right-side light at 13.7 flies out at 54.8 while rising at 30 and moving
    /// forward at 2.2 times the player's top speed. A light at x 0 first takes a value from
    /// RandomNumber.provideRnd(-2, 2).
    /// </summary>
    public void ExplodeCar(float x)
    {
        if (isExploded)
            return;

        isExploded = true;
        isExploded = true;
        myRigid.isKinematic = false;
        myRigid.interpolation = RigidbodyInterpolation.Interpolate;
        float localX = myTransform.localPosition.x;
        if (localX == 0)
        {
            localX = RandomNumber.provideRnd(-2.0f,2.0f);
        }
        
        myRigid.velocity = new Vector3(localX*4,30, PlayerController.playerController.mSpeedMax * 2.2f);
        myRigid.constraints = RigidbodyConstraints.None;
        int torqueX = RandomNumber.provideRnd(100, 360);
        int torqueY = RandomNumber.provideRnd(100, 360);
        int torqueZ = RandomNumber.provideRnd(100, 360);
        myRigid.AddTorque(  new Vector3(torqueX, torqueY, torqueZ));
    }

  
}
}
