/*
 * Runs a traffic car that can turn wild. While toGoCrazy is set, once the car's z lead over the
 * player drops below a distance drawn on each enable, cars are activated: every car in
 * LevelManager's DGList, or only this one when the list holds at most one. The property setter
 * starts the animation and updates DrivingGirlFeature. Until ActivateDG's delayed action clears
 * the flag, a forward box cast calls ShieldPowerUp on cars it hits and frees their rigidbody
 * constraints. On disable, flagged cars leave the list, reset their flags and ask traffic to spawn
 * another after an interval.
 */
namespace Nordatia
{
    using GameDistributeTrackingCS;
    using MovementEffects;
    using System.Collections.Generic;
    using UnityEngine;

    public class DrivingGirl : MonoBehaviour {
    	
    	public bool toGoCrazy;
    	
    	Transform myTransform;
    	
    	CarController carController;
    	
    	public Transform actualChildTrans;
    	
    	/// <summary>
    	/// Backing field: writes through isDrivingGirlGoneCrazy run the setter's side effects,
    	/// while direct writes such as the one in ActivateDG's delayed action do not.
    	/// </summary>
    	bool IsDrivingGirlGoneCrazy;
        public bool isRunDIsable;

        public DGAnimatorEventListenr drivingGirlSkid;

        float distanceBeforeraze;

        float dgAnimPerpanantSPeed;
    	
    	void Awake(){
    		myTransform = transform;
    		
    		carController  = GetComponent<CarController>();
    	}
    	
    	public bool isDrivingGirlGoneCrazy{
    		get{
    			return IsDrivingGirlGoneCrazy;
    		}
    		set{
    			IsDrivingGirlGoneCrazy = value;
    			if (value){


                    if (DrivingGirlFeature.drivingGirlFeature){
                        DrivingGirlFeature.drivingGirlFeature.isDrivingGirlWorked = true;
                        DrivingGirlFeature.drivingGirlFeature.drivingGirlCounter--;
                    }
    				StartCrazyDriving();
			    }
    		}
    	}
    	
    	public Animator DGAnim;
    	
    	public LayerMask carLayer;

        void OnDisable(){
            DGAnim.enabled = true;

            drivingGirlSkid.SkidMark.SetActive(false);

            // Only cars that were set to go wild or marked for cleanup release the spawn slot and
            // run beforeDisabling.
            if (toGoCrazy || isRunDIsable){
                TrafficRedefined.trafficRedefined.isDrivingGIrlSPawnned = false;
                beforeDisabling();
            }
        }

        void beforeDisabling(){
	        // Once the game is over or won, the car stays in DGList and keeps its flags.
	        if (LevelManager.levelManager.isGameOver() || LevelManager.levelManager.isGameWon()){ return; }


            LevelManager.levelManager.DGList.Remove(this);

            isRunDIsable = false;
            toGoCrazy = false;
            isDrivingGirlGoneCrazy = false;

			if (TrafficRedefined.trafficRedefined == null){ return; }
            TrafficRedefined.trafficRedefined.SpawnGirlAfterInterval();
		}

        void OnDrawGizmos(){
    		Gizmos.color = Color.red;
    		Gizmos.DrawCube(carController.rayTrans[0].position + Vector3.forward * 2 + Vector3.up,new Vector3(3,5,1));
    	}

        public void ActivateDG()
        {

            isDrivingGirlGoneCrazy = true;

            // After 10 s, unless the game has ended, the wild phase stops and isRunDIsable marks
            // the car for cleanup when it is disabled.
            this.Invoke(()=>
            {
                if (LevelManager.levelManager.isGameOver() || LevelManager.levelManager.isGameWon()){ return; }
                IsDrivingGirlGoneCrazy = false;
                toGoCrazy = false;
                isRunDIsable = true;
            },10);
        }
        void OnEnable(){
    		distanceBeforeraze = RandomNumber.provideRnd(100,200);
    	}

        // Update is called once per frame
        void FixedUpdate () {
        	
        	// On game over or crash, a running wild animation is stopped and played at double
        	// speed.
        	if (LevelManager.levelManager.isGameOver() || LevelManager.levelManager.IsPlayerCrash){
                if (IsDrivingGirlGoneCrazy && DGAnim.enabled){
			        DGAnim.SetBool(AnimatorString.start,false);
        			DGAnim.speed = 2f;	
                }
        	}
        	
        	if (carController.isExploded){
        		if (carController.shadow.activeInHierarchy){
        			carController.shadow.SetActive(false);
        		}
        		
        		if (drivingGirlSkid.SkidMark.activeInHierarchy){
        			drivingGirlSkid.SkidMark.SetActive(false);
        		}
        	}
        
        	// Everything below, including the box cast, runs only while toGoCrazy is set.
        	if (!toGoCrazy){ return;}
        	if (!carController.isExploded){
            if ((myTransform.position.z - PlayerController.playerController.myTransform.position.z) < distanceBeforeraze && !isDrivingGirlGoneCrazy){

                    isRunDIsable = true;

                    // With more than one car listed, every listed car is activated at once; this
                    // one is included only if it is in the list.
                    if(LevelManager.levelManager.DGList.Count > 1)
                    {
                        for (int i = 0; i < LevelManager.levelManager.DGList.Count; i++)
                        {
                            LevelManager.levelManager.DGList[i].ActivateDG();
                        }
                    }
                    else
                    {
                        ActivateDG();
                    }
                

            }
        	}
        	
            if (IsDrivingGirlGoneCrazy){
            	// The box has half extents 3, 5, 1, starts 2 ahead of and 1 above the first ray
            	// point, and is swept 7 units forward against carLayer; the gizmo draws a box at
            	// the same start point.
            	if (Physics.BoxCast(carController.rayTrans[0].position + Vector3.forward * 2 + Vector3.up,new Vector3(3,5,1),transform.forward,out RaycastHit hit,Quaternion.identity,7,carLayer)){
            		// The car's own transform and child are skipped; a hit without a CarController
            		// ends this step.
            		if (hit.transform != carController.myTransform && hit.transform != carController.myChild){
            			CarController carController = hit.transform.GetComponentInParent<CarController>();
            			
            			if (carController == null){ return; }
            			
            			carController.ShieldPowerUp();
            			
            			carController.myRigid.constraints = RigidbodyConstraints.None;
            		}
            	}
            }
        }
        
        public void StartCrazyDriving(){
        	if(!DGAnim.enabled){
        		DGAnim.enabled = true;
        	}
        	
        	DGAnim.SetBool(AnimatorString.start,true);
        }
        
        void DrivingGirlGoneCrazy(){
        	carController.StartGOingToNewLane(true);
        }


        /// <summary>
        /// Collects carLayer colliders in a sphere 35 units ahead (radius 60 by default) and calls
        /// ExplodeCar(50) on each one's IExplosion, skipping this car's child.
        /// </summary>
        public void ExplodeNearByCars(float range = 60.0f)
        {
            Collider[] colliders = Physics.OverlapSphere(myTransform.position + (Vector3.forward * 35), range, carLayer);



            if (colliders.Length > 0){


                for(int i = 0; i < colliders.Length; i++)
                {

                    
                    if (colliders[i].transform != carController.myChild)
                    {
                        IExplosion iExplosion = colliders[i].GetComponentInParent<IExplosion>();

                        iExplosion.ExplodeCar(50);
                    }

                }

            }
        }
    }
}
