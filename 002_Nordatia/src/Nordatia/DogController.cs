/*
 * Moves a chasing dog relative to the player once per frame from LateUpdate, driven by myDogState.
 * Activate swaps to the chase collider and clip and calls CamerSlowMotion, which measures the
 * current offset and enters Appear. Appear closes in on dynamicZValue and hands over to Chase,
 * where the dog tracks the player's lane and, if the player slows without holding the mouse,
 * creeps forward until it bites. A thrown bone switches to StopChasing, an active transformer
 * parks the dog in HoldForTransormer until it re-activates, and FinishDo sends it through
 * Disappear to Empty. ResetDog and OnDisable restore the shared offsets and flags.
 */
namespace Nordatia {
    using GameDistributeTrackingCS;
    using System;
    using UnityEngine;

    public class DogController : MonoBehaviour {

    	/// <summary>
    	/// Raised with (true, -29) when a chase begins or resumes and with (false, -21.98) when it
    	/// stops; listeners decide what the number means.
    	/// </summary>
    	public static event Action<bool,float> dogStarted;
    	
    	public AudioSource myAudioSource;
    	
    	public AudioClip dogIdle,dogChasing;
    	
    	public Material dayMat, nightMat;
    	
    	public Animator myAnimator;
    	
    	bool inSlowSpeed;
    	/// <summary>
    	/// Entering slow speed pulls the target offset 1.5 units toward the player, e.g. zAway -12
    	/// gives dynamicZValue -10.5; setting false leaves it unchanged.
    	/// </summary>
    	public bool _InSlowSpeed{
    		get{
    			return inSlowSpeed;
    		}
    		set{
    			inSlowSpeed = value;
    			if (inSlowSpeed){
    				dynamicZValue = zAway + 1.5f;
    			}
    		}
    	}
    
    	[System.NonSerialized]
    	public Rigidbody myRIgid;
    	
    	public Transform targetToFollow;
    	
    	float tempX;
    	
    	public float xAway;
    	public float yAway;
    	/// <summary>
    	/// Dog z minus player z: negative means the dog is behind, and Disappear drives it toward
    	/// -50.
    	/// </summary>
    	public float zAway;

    	int MouseLeftCounter;
    	
    	
    	public int DogFinishCounter{
    		get;
    		set;
    	}
    	
    	Vector3 pos;
    	

    	/// <summary>
    	/// Target z offset that Appear and normal Chase ease zAway toward; reset to parmanantZ in
    	/// Awake and CamerSlowMotion.
    	/// </summary>
    	float dynamicZValue;
    	
    	int chaseTrigger = Animator.StringToHash("chase");
    	int attackTrigger = Animator.StringToHash("Attack");
    	int idleTrigger = Animator.StringToHash("idle");
    	int attackTriggerWithoutContinuous = Animator.StringToHash("trig_conti");
    	
    	float durationOfAppear = 1f,whenChasingHeight = 2.13f;
    	
    	float appearZ;
    	
    	/// <summary>
    	/// Raises dogStarted when the follow camera has not finished its dog setup or its zAway is
    	/// above -25.
    	/// </summary>
    	void CheckIfCamProper(){
    		if (!myFollowCam.MyFollow.isDogCamDone){
    			if (dogStarted != null){
    				dogStarted(true,-29f);
    			}
    			return;
    		}
    		if (myFollowCam.MyFollow.zAway > -25){
    			if (dogStarted != null){
    				dogStarted(true,-29f);
    			}
    		}
    	}
    	
    	public bool doNotWait;
    	
    	/// <summary>
    	/// Holds the inspector zAway captured in Awake, so resets can restore the starting offset
    	/// after a chase has changed it.
    	/// </summary>
    	public float parmanantZ{
    		get;
    		set;
    	}
    	
    	public LayerMask carLayer;
    	
    	public enum DogState{
    		Appear,Chase,Attack,Disappear,Empty,StopChasing,HoldForTransormer,GameOver
    	}
    	
    	/// <summary>
    	/// Empty has no case in LateUpdate, so the dog stays put until Activate or an event changes
    	/// the state.
    	/// </summary>
    	public DogState myDogState = DogState.Empty;
    
    	float tempTimerx;

    	float timerZ;

    	float mainCamFOV;

    	float xOffset;

    	float deathTimer;
    	
    	void Awake(){
    		myTransform = GetComponent<Transform>();
    		myRIgid = GetComponent<Rigidbody>();
    		parmanantZ = zAway;
    		dynamicZValue = parmanantZ;
    	}
    	
    	void OnEnable(){
    		BoneController.boneThrown += BoneController_boneThrown;
    		myAudioSource.Play();
    	}
    
    	void OnDisable(){
    		BoneController.boneThrown -= BoneController_boneThrown;
    		myAudioSource.clip = dogIdle;
    		isBoneThrowClicked = false;
    		ifNotFirstDOne = false;
    		// The pooled dog comes back for the level's next chase: a bite is forgotten as in ResetDog.
    		playerBite = false;
    		zAway = parmanantZ;
    		timerZ = 0;
    		tempTimerx = 0;
    		myDogState = DogState.Empty;
    	}
    	
    	/// <summary>
    	/// Disabling and re-enabling the Animator restarts it; isTriggerAttack is cleared only a
    	/// second later by cooluDOwnPeriod, so the game-over switch in Chase cannot fire again at
    	/// once.
    	/// </summary>
    	public void ResetDog(){
    		isBoneThrowClicked = false;
    		myDogState = DogState.Empty;
    		ifNotFirstDOne = false;
    		zAway = parmanantZ;
    		
    		timerZ = 0;
    		tempTimerx = 0;
    		playerBite = false;
    		myAnimator.enabled = false;
    		myAnimator.enabled = true;
    		Invoke("cooluDOwnPeriod",1);
    	}
    	
    	void cooluDOwnPeriod(){
    		isTriggerAttack = false;
    	}
    	
    	/// <summary>
    	/// Prepares the Appear state; with doNotWait the chase trigger is delayed 0.1 s. Appear
    	/// lasts 2 s right after a transformer hold, 0.8 s if the dog is more than 5 units sideways
    	/// from the player, else 0.35 s.
    	/// </summary>
    	void CamerSlowMotion(){
    		targetToFollow = PlayerController.playerController.dogToChaseThis;
    		
    		
    		
    		if (!doNotWait){
    			myAnimator.SetTrigger(chaseTrigger);
    		}
    		else{
    			this.Invoke(()=>{
    				myAnimator.SetTrigger(chaseTrigger);
    			},0.1f);
    		}
    			
    		
    		appearZ = parmanantZ;
    		

    		dogStarted(true,-29f);
    		
    		
    		
    		dynamicZValue = parmanantZ;
    		tempX = PlayerController.playerController.myTransform.position.x;
    		xAway = myTransform.position.x;
    		
    		
    		
    		if (isLastTransformer){
    			isLastTransformer = false;
    			durationOfAppear = 2;
    		}
    		else if (Mathf.Abs(myTransform.position.x - PlayerController.playerController.myTransform.position.x) > 5){
    			durationOfAppear = 0.8f;
    		}
    		else{
    			durationOfAppear = 0.35f;
    		}
    		
    		
    		// Starting from the measured offset lets Appear ease from where the dog actually
    		// stands, not from a preset value.
    		zAway = myTransform.position.z - PlayerController.playerController.myTransform.position.z;
    
    		myDogState = DogState.Appear;
    	}

        public float durationTillOut = 1.0f;
    	
    	/// <summary>
    	/// isRunUITImer is false when the dog resumes after a transformer, so DogUI's timer is not
    	/// started again.
    	/// </summary>
    	public void Activate(bool isRunUITImer = true){
    		myColider = whileChase;
    		whileChase.enabled = true;
    		beforeChase.enabled = false;
    		if (myAudioSource.isPlaying){
    			myAudioSource.Stop();
    		}
    		
    		myAudioSource.clip = dogChasing;
    		myAudioSource.Play();
    		

    		if (DogStarter.dogStarter.disableParticle.activeInHierarchy){
    			DogStarter.dogStarter.disableParticle.SetActive(false);
    		}
    		
    		DogFeature.dogFeature.isDogChased = true;

    		MouseLeftCounter = 0;
    		myDogState = DogState.Empty;
    		CamerSlowMotion();

    		if(isRunUITImer)
    		{
    			DogUI.dogUI.StartTImer();
    		}

    	}
    	
    	public int idleTri(){
    		return idleTrigger;
    	}
    	
    	public int chaseTrig(){
    		return chaseTrigger;
    	}
    	void Start () {
    		if (!LevelManager.levelManager.isNightMode){
    			myRender.material = dayMat;
    		}
    		else{
    			myRender.material = nightMat;
    		}
    		
    		myColider.isTrigger = true;
    		targetToFollow = PlayerController.playerController.dogToChaseThis;
    	}
    
    	/// <summary>
    	/// Each thrown bone is counted and becomes the point StopChasing runs to; myColider is
    	/// turned off for that run.
    	/// </summary>
    	void BoneController_boneThrown(Transform bone){
    		DogFinishCounter++;
    		boneTrans = bone;
    		myColider.enabled = false;
    		myDogState = DogState.StopChasing;
    	}
    
    	bool ifNotFirstDOne;
    	
    	float elapsedTime;
    	float currentTIme;
    	
    	public AnimationCurve dogXPosCurve;
    	
    	public bool playerBite,isBoneThrowClicked;

    	bool isTransformerCamDOne;
    
    	bool isTriggerAttack,isHoldForTrans,isLastTransformer;
    
    	public Transform boneTrans;
    
    	public Collider myColider, frontCollider, beforeChase, whileChase;
    
    	public Transform myTransform;
    
    	public Renderer myRender;
    
    	/// <summary>
    	/// LateUpdate runs after every Update, so each state places the dog from this frame's
    	/// player position.
    	/// </summary>
    	void LateUpdate(){
    		switch(myDogState){
    			// While a transformer runs the dog is silent and held at twice its offset; once
    			// the transformer ends, offsets and timers are reset and Activate(false) re-enters
    			// Appear with the 2 s duration.
    			case DogState.HoldForTransormer:
    			if (!PlayerController.playerController.isTransformerGoing){
    				elapsedTime = 0;
    				currentTIme = 0;
    				isLastTransformer = true;
    				isBoneThrowClicked = false;
    				ifNotFirstDOne = false;
    				zAway = parmanantZ;
    				timerZ = 0;
    				tempTimerx = 0;
    				Activate(false);
    				if (!myAudioSource.isPlaying){
    					myAudioSource.Play();
    				}
    			}
    			else if (myAudioSource.isPlaying){
    				myAudioSource.Stop();
    			}
    			
    			pos = PlayerController.playerController.myTransform.position;
    			pos.z += zAway * 2;
    			pos.y = whenChasingHeight;
    			// Lerp with t of 1 returns pos, so this snaps the dog straight to it.
    			myTransform.position = Vector3.Lerp(myTransform.position,pos,1);
    			break;
    			
    			case DogState.Appear:
    			if (PlayerController.playerController.isTransformerGoing){
    				myDogState = DogState.HoldForTransormer;
    				break;
    			}
    			
    			Vector3 lookPos = PlayerController.playerController.myTransform.position;
    			if (playerBite){
    				lookPos = targetToFollow.position;
    			}
    			myTransform.LookAt(lookPos);
    			
    			// A lost game stops the sound, fires the attack trigger and parks the dog in
    			// GameOver.
    			if (LevelManager.levelManager.isGameOver() && !LevelManager.levelManager.isGameWon()){
    				myAudioSource.Stop();
    				
    				if(LevelManager.levelManager.isGameOver()){
    					myAnimator.SetTrigger(attackTriggerWithoutContinuous);
    					myDogState = DogState.GameOver;
    					
    					myColider.enabled = false;
    					
    				}
    				if (myAnimator.speed != 1){
    					myAnimator.speed = 1;
    				}
    				break;
    			}
    			
    			
    			
    			// While more than 0.2 units from the target offset the dog keeps closing in.
    			if (Mathf.Abs(zAway - dynamicZValue) > 0.2f){
    				currentTIme = elapsedTime / durationOfAppear;
    				pos = PlayerController.playerController.myTransform.position;
    				xAway = Mathf.Lerp(xAway,pos.x,Time.deltaTime * 2);
    				pos.x = xAway;
    				pos.y = whenChasingHeight;
    				
    				// Past half the duration, with the mouse released, Chase starts early: with a
    				// 0.35 s duration that happens after 0.175 s.
    				if (currentTIme >= 0.5f && !Input.GetMouseButton(0)){
    					elapsedTime = 0;
    					currentTIme = 0;
    					dogStarted(true,-29f);
    					DogStarter.dogStarter.isChasing = true;
    					tempX = PlayerController.playerController.myTransform.position.x;
    					myDogState = DogState.Chase;
    				}
    				else{
    					if (_InSlowSpeed){
    						_InSlowSpeed = false;
    					}
    					// Each frame covers 5 × deltaTime of the remaining gap, about a twelfth at
    					// 60 fps.
    					zAway = Mathf.Lerp(zAway,dynamicZValue,Time.deltaTime * 5);
    				}
    				
    				if (timerZ < 1){
    					timerZ += Time.deltaTime / 10f;
    				}
    				
    				pos.z += zAway;
    				myTransform.position = Vector3.Lerp(myTransform.position,pos,1);
    				elapsedTime +=  Time.deltaTime;
    				
    				if(elapsedTime > durationOfAppear){
    					elapsedTime = durationOfAppear;
    				}
    			}
    			else{
    				// Close enough: snap into place and start chasing at once.
    				pos = PlayerController.playerController.myTransform.position;
    				xAway = Mathf.Lerp(xAway,pos.x,Time.deltaTime * 2);
    				pos.y = whenChasingHeight;
    				pos.z += zAway;
    				myTransform.position = Vector3.Lerp(myTransform.position,pos,1);
    				
    				elapsedTime = 0;
    				currentTIme = 0;
    				dogStarted(true,-29f);
    				DogStarter.dogStarter.isChasing = true;
    				tempX = PlayerController.playerController.myTransform.position.x;
    				myDogState = DogState.Chase;
    			}
    			
    			break;
    			case DogState.Chase:
    			
    			
    			if (PlayerController.playerController.isTransformerGoing){
    				myDogState = DogState.HoldForTransormer;
    				break;
    			}
    			
    			Vector3 targetPos = PlayerController.playerController.myTransform.position;
    			
    			
    			if (playerBite){
    				targetPos = targetToFollow.position;
    			}
    			
    			
    			targetPos.y = myTransform.position.y;
    			myTransform.LookAt(targetPos);
    			
    			// isTriggerAttack makes the game-over or crash switch happen once until
    			// cooluDOwnPeriod clears it; a won game only silences the dog and restores
    			// animator speed.
    			if (!isTriggerAttack){
    				if (LevelManager.levelManager.isGameOver() || LevelManager.levelManager.isGameWon() || LevelManager.levelManager.IsPlayerCrash){
    					if (LevelManager.levelManager.isGameOver() || LevelManager.levelManager.IsPlayerCrash){
    						
    						if(LevelManager.levelManager.isGameOver()){
    							myAudioSource.Stop();
    						}
    						
    						isTriggerAttack = true;
    						myDogState = DogState.GameOver;
    						myColider.enabled = false;
    						break;
    					}
    					
    					if (LevelManager.levelManager.isGameWon()){
    						myAudioSource.Stop();
    					}
    					
    					if (myAnimator.speed != 1){
    						myAnimator.speed = 1;
    					}
    				}
    			}
    			
    			if (!myColider.enabled){
    				myColider.enabled = true;
    			}
    			if (!playerBite){
    				pos = PlayerController.playerController.myTransform.position;
    			}
    			else{
    				pos = targetToFollow.position;
    			}
    			
    			if (ifNotFirstDOne){
    				xAway = Mathf.Lerp(xAway,tempX,Time.deltaTime * 3);
    			}
    			else{
    				xAway = Mathf.Lerp(xAway,tempX,Time.deltaTime * 3);
    			}
    			
    			if (!playerBite){
    				pos.x = xAway;
    			}
    			else{
    				// After a bite the dog drifts toward the player's x instead of its lane
    				// target.
    				pos.x =  Mathf.Lerp(myTransform.position.x,PlayerController.playerController.myTransform.position.x,Time.deltaTime * 5);
    			}
    			
    			
    			pos.y = whenChasingHeight;
    			
    			
    			
    			
    			//Cast BOx
    			if (PlayerController.playerController.myTransform.position.x - tempX > 0.02f && !playerBite){
    				if (Physics.BoxCast(myTransform.position,new Vector3(0.5f,1,1.2f),Vector3.right,Quaternion.identity,3,carLayer)){
    					tempX = xAway;
    				}
    				else{
    					tempX = PlayerController.playerController.myTransform.position.x;
    				}
    			}
    			else if (PlayerController.playerController.myTransform.position.x - tempX < -0.02f && !playerBite){
    				
    				if (Physics.BoxCast(myTransform.position,new Vector3(0.5f,1,1.2f),Vector3.left,Quaternion.identity,3,carLayer)){
    					tempX = xAway;
    				}
    				else{
    					tempX = PlayerController.playerController.myTransform.position.x;
    				}
    				
    			}
    			else{
    				tempX = PlayerController.playerController.myTransform.position.x;
    			}
    			
    			// tempTimerx gains 2 per second, so ifNotFirstDOne turns on about half a second
    			// into the chase.
    			if (tempTimerx < 1){
    				tempTimerx += Time.deltaTime * 2;
    			}
    			else if (!ifNotFirstDOne){
    				ifNotFirstDOne = true;
    			}
    			
    			if (!playerBite){
    				// The dog gains on the player only while the player is below top speed, the
    				// mouse is released and no bone was clicked.
    				if (PlayerController.playerController.mSpeed < PlayerController.playerController.mSpeedMax && !Input.GetMouseButton(0) && !isBoneThrowClicked){
    					if (!_InSlowSpeed){
    						// Counted once per entry into slow speed, since the flag is set true
    						// right after.
    						MouseLeftCounter++;
    					}
    					
    					if (!_InSlowSpeed){
    						_InSlowSpeed = true;
    					}
    					
    					// At -7 or closer the dog bites: normal time scale and the 0.02 s physics
    					// step are restored, the bone button hides, and the attack trigger fires.
    					if (zAway >= -7){
    						Time.timeScale = 1;
    						
    						Time.fixedDeltaTime = 0.02f;
    						
    						playerBite = true;
    						
    						DogUI.dogUI.boneBtn.SetActive(false);
    						
    						myColider.isTrigger = true;
    						
    						if (zAway < -9){
    							myAnimator.SetTrigger(attackTriggerWithoutContinuous);
    						}
    						else{
    							myAnimator.SetTrigger(attackTriggerWithoutContinuous);
    						}
    						
    					}
    					else{
    						// Otherwise zAway creeps toward -6 at deltaTime / durationTillOut,
    						// e.g. a sixtieth of the gap per frame at 60 fps with durationTillOut
    						// 1.
    						zAway = Mathf.Lerp(zAway,-6,Time.deltaTime / durationTillOut);
    					}
    				}
    				else{
    					if (_InSlowSpeed){
    						_InSlowSpeed = false;
    					}
    					
    					// Once the player speeds up or holds the mouse, the dog eases back to
    					// dynamicZValue.
    					zAway = Mathf.Lerp(zAway,dynamicZValue,Time.deltaTime);
    				}
    				
    				
    			}
    			
    			
    			if(playerBite)
    			{
    				
    				// After a bite the dog keeps settling toward -6, slowly, at deltaTime / 8.
    				zAway = Mathf.Lerp(zAway,-6,Time.deltaTime / 8);


    			}
    			
    			
    			pos.z += zAway;

    				myTransform.position = Vector3.Lerp(myTransform.position,pos,1);
    			
    			break;


    			//Stop Chasing
    			case DogState.StopChasing:
    			
    			// The dog faces 6 units to the side of the bone and runs to it at the player's
    			// speed plus 40. It clears the chase once it is more than 40 units from the player
    			// (1600 is 40 squared), unless it has bitten.
    			Vector3 targetPosStop = boneTrans.position;

    			targetPosStop.y =myTransform.position.y;
    			
    			if (myColider.enabled){
    				myColider.enabled = false;
    			}
    			
    			if (!HandsBehaviour.handsBehaviour.leftThrown){
    				myTransform.LookAt(targetPosStop + Vector3.left * 6);
    			}
    			else{
    				myTransform.LookAt(targetPosStop + Vector3.left * (-6));
    			}
    			dogStarted(false,-21.98f);
    			myTransform.position = Vector3.MoveTowards(myTransform.position,targetPosStop,Time.deltaTime * (PlayerController.playerController.mSpeed + 40f));
    			
    			if ((PlayerController.playerController.myTransform.position - myTransform.position).sqrMagnitude > 1600 && !playerBite){
    				setEmptyState();
    			}
    			
    			break;
    			
    			
    			//Returning
    			case DogState.Disappear:
    			// Drops back toward -50, twice as fast in the dog tutorial, and goes Empty once
    			// more than 25 units behind the player.
    			myTransform.LookAt(PlayerController.playerController.myTransform.position + Vector3.up);
    			
    			if (LevelManager.levelManager.isGameOver() || LevelManager.levelManager.isGameWon()){
    				if (myAnimator.speed != 1){
    					myAnimator.speed = 1;
    				}
    			}
    			
    			pos = PlayerController.playerController.myTransform.position;
    			pos.x = xAway + xOffset;
    			pos.y = whenChasingHeight;
    			if (!LevelDataLoader.levelDataLoader.myLevelData.tutorials.DogTutorial){
    				zAway = Mathf.Lerp(zAway,-50,Time.deltaTime / 10f);
    			}
    			else{
    				zAway = Mathf.Lerp(zAway,-50,Time.deltaTime / 5f);
    			}
    			pos.z += zAway;
    			myTransform.position = Vector3.Lerp(myTransform.position,pos,1);
    			
    			if ((PlayerController.playerController.myTransform.position.z - myTransform.position.z) > 25){
    				setEmptyState();
    			}
    			
    			break;
    			case DogState.Attack:
    			
    			Vector3 posAttack = targetToFollow.position;
    			
    			// Beyond 15 units sideways the look height follows the target, but never above the
    			// dog's own height.
    			if (Mathf.Abs(posAttack.x) > 15){
    				posAttack.y = Mathf.Clamp(targetToFollow.position.y,-50,myTransform.position.y);
    			}
    			else{
    				posAttack.y = myTransform.position.y;
    			}
    			
    			myTransform.LookAt(posAttack);
    			
    			
    			zAway = Mathf.Lerp(zAway,-2.5f,Time.deltaTime * 5);
    			
    			
    			posAttack.z += zAway;
    			
    			myTransform.position = Vector3.Lerp(myTransform.position,posAttack,Time.deltaTime);
    			
    			break;
    		
    			case DogState.GameOver:
    			
    			// Stays 3 units behind the ragdoll camera target, catching up by 20 × deltaTime of
    			// the gap per frame.
    			Vector3 posAttackGameOver = PlayerController.playerController.CameraToFollowRagDoll.position;
    			
    			if (Mathf.Abs(posAttackGameOver.x) > 15){
    				posAttackGameOver.y = Mathf.Clamp(PlayerController.playerController.CameraToFollowRagDoll.position.y,-50,myTransform.position.y);
    			}
    			else{
    				posAttackGameOver.y = myTransform.position.y;
    			}
    			
    			myTransform.LookAt(posAttackGameOver);
    			
    			
    			zAway = -3;
    			
    			
    			posAttackGameOver.z += zAway;
    			
    			myTransform.position = Vector3.Lerp(myTransform.position,posAttackGameOver,Time.deltaTime * 20);
    			
    			break;
    		}
    	}
    
    	/// <summary>
    	/// Ends a dog run: bus spawning is allowed again and the bone UI is hidden.
    	/// </summary>
    	public void setEmptyState(){
    		TrafficRedefined.trafficRedefined.doNotSpawnBus = false;
    		
    		UIManager.uiManager.boneEnableUI.SetActive(false);
    		
    		
    		myDogState = DogState.Empty;
    	}
    
    	public void throwDogEvent_dogStarted(){
    		dogStarted(true,-29f);
    	}
    
    
    	/// <summary>
    	/// Sends the dog back through Disappear and signals the stop to listeners.
    	/// </summary>
    	public void FinishDo(){
    		TrafficRedefined.trafficRedefined.doNotSpawnBus = false;
    		myDogState = DogState.Disappear;
    		dogStarted(false,-21.98f);
    	}
    	
    	public void GameReset(){
    		dogStarted(false,-21.98f);
    	}
    }
}
