/*
 * Launches the bone object. Awake caches the transform and rigidbody and publishes the instance
 * through the static boneCOntroller. Activate freezes the body and calls HandsBehaviour's
 * ThrowBone. throwBone later detaches the bone, gives it a sideways and upward velocity tied to
 * the player's speed, plays its sound and animation, and raises boneThrown so subscribers such as
 * DogController can react. The bone deactivates itself four seconds after the throw.
 */
namespace Nordatia
{
    using GameDistributeTrackingCS;
    using System;
    using UnityEngine;

    public class BoneController : MonoBehaviour {

    	public static BoneController boneCOntroller;
    	
    	public Transform myTransform;
    	
    	public Rigidbody myRigid;
    		
    	public Animator myAnimator;
    	
    	int bone_thrown = Animator.StringToHash("Bone_Thrown");
    	
    	public AudioSource myAudioSOruce;

    	public static event Action<Transform> boneThrown;
    	
    	// Use this for initialization
    	void Awake () {
    		myTransform = GetComponent<Transform>();
    		
    		myRigid = GetComponent<Rigidbody>();

    		boneCOntroller = this;
    	}

        private void OnDisable()
        {
            myRigid.isKinematic = true;

        }

        private void OnEnable(){
    		myRigid.interpolation = RigidbodyInterpolation.None;
    	}
    	
    	public void Activate(){
    		myRigid.interpolation = RigidbodyInterpolation.None;
    		myRigid.isKinematic = true;
    		HandsBehaviour.handsBehaviour.ThrowBone();
    	}
    	
    	public void throwBone(){

    		myRigid.isKinematic = false;
    		myRigid.velocity = Vector3.zero;
    		myRigid.interpolation = RigidbodyInterpolation.Interpolate;
    		myTransform.parent = null;
    		myAudioSOruce.Play();
    		if (!HandsBehaviour.handsBehaviour.leftThrown){
    			// Without leftThrown the bone flies toward -x, otherwise toward +x; its forward
    			// speed is 1.1 times the player's, e.g. mSpeed 40 gives 44.
    			myRigid.velocity = new Vector3(-50,25,PlayerController.playerController.mSpeed * 1.1f);
    		}
    		else{
    			myRigid.velocity = new Vector3(50,25,PlayerController.playerController.mSpeed * 1.1f);
    		}		

    		if (PlayerController.playerController.myBikeName == BikeName.ktmBike || PlayerController.playerController.myBikeName == BikeName.bull){
    			// With these two bikes the throw trigger fires 0.04 s late instead of at once.
    			Invoke("throwBoneAnaimation",0.04f);
    		}
    		else{
    			myAnimator.SetTrigger(bone_thrown);
    		}		
    		
    		Invoke("DisableAfter_3",4);
    		myRigid.interpolation = RigidbodyInterpolation.Interpolate;

            if (boneThrown != null){
                boneThrown(transform);
            }
    	}


        private void throwBoneAnaimation()
        {
            myAnimator.SetTrigger(bone_thrown);
        }

    	void DisableAfter_3(){
    		
    		
    		gameObject.SetActive(false);
    	}
    }
}
