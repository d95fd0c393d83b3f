/*
 * Runs a staged dog-chase tutorial as chained coroutines. Start launches Step1, and each step,
 * once its goal is met, sets its complete flag, records analytics and starts the next step through
 * runningStep. From step 2 on, each step starts DogChaseIfOut, which waits for a player crash and
 * swaps runningStep for a fresh instance of the first unfinished step. When the crash ends, it
 * repositions and restarts the dog chase, then starts that instance. isOutLastTime makes the
 * restarted step take a retry path. Before each hint calls LerpToTimeScale, the code saves
 * Time.fixedDeltaTime in previousScale, and the input and bone handlers later restore it and set
 * Time.timeScale back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Nordatia {
	public class DogTutorials : TutorialsBase {
		/// <summary>
		/// Set in Awake so other scripts and boneThrown can reach the tutorial through this static
		/// field.
		/// </summary>
		public static DogTutorials dogTutorials;
		/// <summary>
		/// Shared by the retry branches of Step2, Step3 and Step4, so only the first retry in the
		/// whole tutorial shows the notice that lerps time; later retries show the variant without
		/// it.
		/// </summary>
		int toShowDogGameOverWithPause=0;
		/// <summary>
		/// Set by boneThrown; Step2 waits for this and for the chase to stop before finishing.
		/// </summary>
		public bool isBoneThorwnSecondStep;
		public bool completeStep1;
		public bool completeStep2;
		public bool completeStep3;

		/// <summary>
		/// Edge flag for DogChaseIfOut, so a crash lasting many frames is handled once on entry and
		/// once on exit.
		/// </summary>
		bool isPlayerActuallyCrashed;
		/// <summary>
		/// Checked by every closing-in condition and cleared when steps 2, 3 and 4 finish.
		/// </summary>
		bool shownClosingIn;
		/// <summary>
		/// Shared across steps 2 to 4: only the first closing-in event in the tutorial slows time
		/// to 0.2, and later ones fall through to the speed hint.
		/// </summary>
		int showOnlyOnceMaintainHS;

		void Awake(){
			dogTutorials = this;
		}
		/// <summary>
		/// Crash watcher started by Step2 and Step3 and stopped when each of them finishes, so the
		/// next step can start its own.
		/// </summary>
		IEnumerator DogChaseCorout;

		void Start() {
			runningStep = Step1 ();
			StartCoroutine (runningStep);
		}

		/// <summary>
		/// This handler serves two steps. In step 2 the bone lets that step end once the chase
		/// stops and restores normal time; later it only hides the step 3a hint. Once step 3 is
		/// complete it does nothing.
		/// </summary>
		public void boneThrown(){
			if (!completeStep2) {
				isBoneThorwnSecondStep = true;
				Time.timeScale = 1;
				Time.fixedDeltaTime = dogTutorials.previousScale;
				DogTutsUI.dogTutsUI.Step2UIObj.SetActive (false);
			} else if(!completeStep3){
				DogTutsUI.dogTutsUI.Step3aUIObj.SetActive (false);
			}
		}

		/// <summary>
		/// While step 1 is open, a press with inSpeed true restores normal time and the saved
		/// fixedDeltaTime and hides the dog arrow.
		/// </summary>
		void GameInput_userPressed (bool inSpeed){
			if (inSpeed && !completeStep1) {
				Time.timeScale = 1;
				Time.fixedDeltaTime = previousScale;
				DogStarter.dogStarter.dogArrow.SetActive (false);
			}
		}



		/// <summary>
		/// Finishes one frame after LevelManager stops reporting a crash.
		/// </summary>
		IEnumerator PlayerCrash(){
			while (LevelManager.levelManager.IsPlayerCrash) {
				yield return 0;
			}

			yield return 0;
		}

		/// <summary>
		/// Crash watcher used by Step4, kept apart from DogChaseCorout so Step4 can stop it on
		/// retry and at its end.
		/// </summary>
		IEnumerator DogChaseIfOutCoro;
		/// <summary>
		/// Set on a crash; tells the next step instance to take its retry branch and shorter waits,
		/// and is cleared by that instance.
		/// </summary>
		bool isOutLastTime;

		/// <summary>
		/// First waits for a crash and restores normal time. On the first crashed frame it stops
		/// the running step and prepares a fresh, unstarted instance of the first unfinished step.
		/// That instance starts only after the crash ends.
		/// </summary>
		IEnumerator DogChaseIfOut() {
			while (!LevelManager.levelManager.IsPlayerCrash) {
				
				yield return 0;
			}
			Time.timeScale = 1;
			Time.fixedDeltaTime = previousScale;

			while (LevelManager.levelManager.IsPlayerCrash) {
				if (!isPlayerActuallyCrashed) {
					// Only Step1 resets this counter at its start; the retry branches of later
					// steps skip their reset, so crashes keep counting across retries.
					numberOfTimesUseCrashed++;
					isPlayerActuallyCrashed = true;
					isOutLastTime = true;
					if(!completeStep1){
						StopCoroutine (runningStep);
						runningStep = Step1 ();
					}else if(completeStep1 && !completeStep2){
						StopCoroutine (runningStep);
						runningStep = Step2 ();
					} else if(completeStep2 && !completeStep3){
						StopCoroutine (runningStep);
						runningStep = Step3 ();
					} else if(completeStep3 && !isStep4Complete){
						StopCoroutine (runningStep);
						runningStep = Step4 ();
					}
				}
				yield return 0;
			}
			// Runs only if a crash was seen. It places the dog at the player's position plus
			// parmanantZ along forward, resets the dog and its timer, and switches the shadows.
			// Then it starts the step prepared above.
			if (isPlayerActuallyCrashed) {
				isPlayerActuallyCrashed = false;
				isOutLastTime = true;

				DogStarter.dogStarter.myTransform.position = PlayerController.playerController.myTransform.position + Vector3.forward*DogStarter.dogStarter.dc.parmanantZ;
				DogStarter.dogStarter.dc.ResetDog ();
				DogStarter.dogStarter.StartDogChase (false);
				DogUI.dogUI.ResetTimer ();

				DogStarter.dogStarter.shadowWHileHChasing.SetActive (true);
				DogStarter.dogStarter.dogShadowWhenOnBlueTruck.SetActive (false);
				DogStarter.dogStarter.dc.Activate (true);
				StartCoroutine (runningStep);
			}
		}

		/// <summary>
		/// Waits 2 s, spawns the tutorial dog, and then waits until the dog is active and no more
		/// than 120 units ahead of the player in z. Next it shows the step 1 hint and slows time.
		/// It then loops until the chase begins and respawns the dog whenever it goes inactive.
		/// </summary>
		IEnumerator Step1(){
			startRealTimeOfStep = Time.realtimeSinceStartup;
			startTimeOfStep = Time.time;
			numberOfTimesUseCrashed = 0;

			yield return new WaitForSeconds (2.0f);
			// Gives the dog a durationTillOut of 2.0 for the tutorial.
			DogStarter.dogStarter.dc.durationTillOut = 2.0f;
			TrafficRedefined.trafficRedefined.spawnDogTutorial (7.0f, 335.0f);
			// For example, with the player at z 1000 the loop continues while the dog is beyond z
			// 1120.
			while (!DogFeature.dogFeature.dog.activeInHierarchy || DogStarter.dogStarter.myTransform.position.z - PlayerController.playerController.myTransform.position.z > 120.0f) {
				yield return 0;
			}
			previousScale = Time.fixedDeltaTime;
			DogTutsUI.dogTutsUI.Step1UIObj.SetActive (true);
			StartCoroutine (LerpToTimeScale(0.5f));
			while (!DogStarter.dogStarter.isChasing) {
				// If the dog despawned without a chase starting, the player missed it; it is
				// spawned again and the speed notice is shown.
				if (!DogFeature.dogFeature.dog.activeInHierarchy) {
					TrafficRedefined.trafficRedefined.spawnDogTutorial (7.0f, 335.0f);
					DogTutsUI.dogTutsUI.notificationSpeedIncrease.SetActive (true);
				}
					
				yield return 0;
			}
			completeStep1 = true;
			SaveAnalytics(STEP_1);

			runningStep = Step2 ();
			StartCoroutine (runningStep);
			yield return 0;
		}

		/// <summary>
		/// The retry branch waits 0.5 s, shows a restart notice and waits 2 s. The fresh branch
		/// resets the step's timing, waits 1 s, shows the step 2 hint and slows time. Both then
		/// watch for crashes, give chase hints until the bone timer ends, and wait for the bone
		/// throw and the end of the chase.
		/// </summary>
		IEnumerator Step2(){
			if (isOutLastTime) {
				yield return new WaitForSeconds (0.5f);
				isOutLastTime = false;
				if (toShowDogGameOverWithPause <= 0) {
					DogTutsUI.dogTutsUI.gameRestartNotification.SetActive (true);
					toShowDogGameOverWithPause++;
					previousScale = Time.fixedDeltaTime;
					StartCoroutine (LerpToTimeScale (0.5f));
				} else {
					DogTutsUI.dogTutsUI.gameRestartNotificationWithoutPause.SetActive (true);
				}
				DogTutsUI.dogTutsUI.dogSlowHighSpeedNoti.SetActive (false);

				yield return new WaitForSeconds (2.0f);
			} else {
				startRealTimeOfStep = Time.realtimeSinceStartup;
				startTimeOfStep = Time.time;
				numberOfTimesUseCrashed = 0;

				yield return new WaitForSeconds (1.0f);
				previousScale = Time.fixedDeltaTime;
				DogTutsUI.dogTutsUI.Step2UIObj.SetActive (true);
				stopLerpingScale = false;
				StartCoroutine (LerpToTimeScale (0.5f));
			}
			DogChaseCorout = DogChaseIfOut ();
			StartCoroutine (DogChaseCorout);

			// While the pre-bone timer runs, the dog in Chase with zAway above -11 triggers a
			// hint. There is no hint while a lerp is running or time is stopped.
			while (DogUI.dogUI.isDogTimerBeforeBone) {
				//Dog Chasing now showing Closing in
				if (DogStarter.dogStarter.dc.myDogState == DogController.DogState.Chase && DogStarter.dogStarter.dc.zAway > -11.0f && !shownClosingIn && !isLerpingScale && Time.timeScale != 0) {
					if (showOnlyOnceMaintainHS <= 0) {
						showOnlyOnceMaintainHS++;
						previousScale = Time.fixedDeltaTime;
						stopLerpingScale = false;
						StartCoroutine (LerpToTimeScale (0.2f));
						DogTutsUI.dogTutsUI.dogClosingInNotification.SetActive (true);
					} else if(PlayerController.playerController.mSpeed < 230.0f){
						
						DogTutsUI.dogTutsUI.dogSlowHighSpeedNoti.SetActive (true);
					}
				}
				// The 230 and 240 thresholds leave a gap: at a speed of 235 the hint is neither
				// shown nor hidden, so it does not flicker near one value.
				if ((PlayerController.playerController.mSpeed > 240.0f) && DogTutsUI.dogTutsUI.dogSlowHighSpeedNoti.activeInHierarchy) {
					DogTutsUI.dogTutsUI.dogSlowHighSpeedNoti.SetActive (false);
				}
				yield return 0;
			}
			// The bone UI is set up only after any crash in progress has ended.
			while (LevelManager.levelManager.IsPlayerCrash) {

				yield return 0;
			}
			// The bone button object is activated below, but it is made non-interactable and its
			// animator is switched off.
			UIManager.uiManager.DogBoneThrow.interactable = false;
			UIManager.uiManager.dogUIBoneAniamtor.enabled = false;
			if (DogTutsUI.dogTutsUI.dogSlowHighSpeedNoti.activeInHierarchy) {
				DogTutsUI.dogTutsUI.dogSlowHighSpeedNoti.SetActive (false);
			}

			DogUI.dogUI.boneBtn.SetActive (true);
			previousScale = Time.fixedDeltaTime;
			DogTutsUI.dogTutsUI.Step2aUIObj.SetActive (true);
			StartCoroutine(LerpToTimeScale (0.5f));

			// Runs until boneThrown has set the flag and the chase has stopped.
			// WaitForSecondsRealtime(0) resumes next frame whatever Time.timeScale is.
			while (!isBoneThorwnSecondStep || DogStarter.dogStarter.isChasing) {
				if(LevelManager.levelManager.IsPlayerCrash){
					DogTutsUI.dogTutsUI.ResetTimeScalewithoutArrow ();
				}
				yield return new WaitForSecondsRealtime (0.0f);
			}

			completeStep2 = true;
			SaveAnalytics (STEP_2);
			shownClosingIn = false;
			// Stops this step's watcher so a later crash is handled by Step3's own watcher.
			StopCoroutine (DogChaseCorout);

			runningStep = Step3 ();
			StartCoroutine (runningStep);
			yield return 0;
		}

		/// <summary>
		/// Mirrors Step2 with a 1.5 s fresh wait and a closer -9 zAway threshold. The dog is
		/// spawned only after the step 3 hint has been up for 4 s. After the bone timer, the step
		/// 3a hint stays up for as long as the chase lasts.
		/// </summary>
		IEnumerator Step3(){
			if (isOutLastTime) {
				// Only the retry path resets the step 3 UI before the restart notice.
				DogTutsUI.dogTutsUI.Reset3rdStepUI ();
				yield return new WaitForSeconds (0.5f);
				isOutLastTime = false;
				if (toShowDogGameOverWithPause <= 0) {
					DogTutsUI.dogTutsUI.gameRestartNotification.SetActive (true);
					toShowDogGameOverWithPause++;
					previousScale = Time.fixedDeltaTime;
					StartCoroutine (LerpToTimeScale (0.5f));
				} else {
					DogTutsUI.dogTutsUI.gameRestartNotificationWithoutPause.SetActive (true);
				}
				DogTutsUI.dogTutsUI.dogSlowHighSpeedNoti.SetActive (false);

				yield return new WaitForSeconds (2.0f);
			} else {
				startRealTimeOfStep = Time.realtimeSinceStartup;
				startTimeOfStep = Time.time;
				numberOfTimesUseCrashed = 0;

				yield return new WaitForSeconds (1.50f);
			}
			DogTutsUI.dogTutsUI.Step3UIObj.SetActive (true);
			yield return new WaitForSeconds (4.0f );
			TrafficRedefined.trafficRedefined.spawnDogTutorial (7.0f, 335.0f);
			// Same respawn loop as Step1: a despawned dog without a chase means the player missed
			// it.
			while (!DogStarter.dogStarter.isChasing) {
				if (!DogFeature.dogFeature.dog.activeInHierarchy) {
					TrafficRedefined.trafficRedefined.spawnDogTutorial (7.0f, 335.0f);
					DogTutsUI.dogTutsUI.notificationSpeedIncrease.SetActive (true);
				}

				yield return 0;
			}
			DogChaseCorout = DogChaseIfOut ();
			StartCoroutine (DogChaseCorout);

			while (DogUI.dogUI.isDogTimerBeforeBone) {
				//Dog Chasing now showing Closing in
				if (DogStarter.dogStarter.dc.myDogState == DogController.DogState.Chase && DogStarter.dogStarter.dc.zAway > -9.0f && !shownClosingIn && !isLerpingScale && Time.timeScale != 0) {
					if (showOnlyOnceMaintainHS <= 0) {
						showOnlyOnceMaintainHS += 1;
						previousScale = Time.fixedDeltaTime;
						stopLerpingScale = false;
						StartCoroutine (LerpToTimeScale (0.2f));
						DogTutsUI.dogTutsUI.dogClosingInNotification.SetActive (true);
					} else if(PlayerController.playerController.mSpeed < 230.0f){
						DogTutsUI.dogTutsUI.dogSlowHighSpeedNoti.SetActive (true);
					}
				}
				if ((PlayerController.playerController.mSpeed > 240.0f) && DogTutsUI.dogTutsUI.dogSlowHighSpeedNoti.activeInHierarchy) {
					DogTutsUI.dogTutsUI.dogSlowHighSpeedNoti.SetActive (false);
				}
				yield return 0;
			}
			while (LevelManager.levelManager.IsPlayerCrash) {

				yield return 0;
			}

			DogTutsUI.dogTutsUI.Step3aUIObj.SetActive (true);


			// Unlike Step2, this step does not wait for a bone throw; it ends when the chase
			// stops.
			while (DogStarter.dogStarter.isChasing) {
				if(DogStarter.dogStarter.dc.myDogState == DogController.DogState.Chase && DogStarter.dogStarter.dc.zAway > -9.0f && !shownClosingIn && !isLerpingScale && Time.timeScale != 0){
					//Dog Chasing now showing Closing in
					if (showOnlyOnceMaintainHS <= 0) {
						showOnlyOnceMaintainHS += 1;
						previousScale = Time.fixedDeltaTime;
						stopLerpingScale = false;
						StartCoroutine (LerpToTimeScale (0.2f));
						DogTutsUI.dogTutsUI.dogClosingInNotification.SetActive (true);
					} else if(PlayerController.playerController.mSpeed < 230.0f){
						DogTutsUI.dogTutsUI.dogSlowHighSpeedNoti.SetActive (true);
					}
				}
				if ((PlayerController.playerController.mSpeed > 240.0f) && DogTutsUI.dogTutsUI.dogSlowHighSpeedNoti.activeInHierarchy) {
					DogTutsUI.dogTutsUI.dogSlowHighSpeedNoti.SetActive (false);
				}
				yield return 0;
			}
			if (DogTutsUI.dogTutsUI.dogSlowHighSpeedNoti.activeInHierarchy) {
				DogTutsUI.dogTutsUI.dogSlowHighSpeedNoti.SetActive (false);
			}
			DogTutsUI.dogTutsUI.Step3aUIObj.SetActive (false);
			yield return 0;

			SaveAnalytics (STEP_3);
			// completeStep3 is set after SaveAnalytics and one frame after the hint is hidden.
			// Step4 is started before the watcher is stopped.
			completeStep3 = true;
			shownClosingIn = false;
			runningStep = Step4 ();
			StartCoroutine (runningStep);
			StopCoroutine (DogChaseCorout);
		}

		/// <summary>
		/// Spawns one car at a time, 285 units ahead, in a lane chosen by provideRnd(0, 3). It
		/// waits until that car is within 50 units of the player in z before spawning the next.
		/// Example: car at z 1285 with the player at 1000 waits until the player passes z 1235. It
		/// stops once isStep4Complete is set.
		/// </summary>
		IEnumerator ThrowTraffic() {
			while(!isStep4Complete){
				Transform car = TrafficRedefined.trafficRedefined.SpawnCars (RandomNumber.provideRnd (0, 3), 285.0f, false);
				while(car.position.z - PlayerController.playerController.myTransform.position.z > 50.0f){
					yield return 0;
				}
				yield return 0;
			}
		}

		IEnumerator throwTrafficCoroutine;
		public bool isStep4Complete;
		int shownFInalStepOutNoti = 0;
		/// <summary>
		/// Spawns the dog with -7 as first argument where other steps use 7. Traffic runs during
		/// the chase. The step finishes when the chase ends, after a 3 s pause with traffic paused.
		/// </summary>
		IEnumerator Step4(){
			// Reset on every entry, including retries, so ThrowTraffic keeps running until this
			// run finishes.
			isStep4Complete = false;
			// On retry, it stops the previous watcher and traffic before the notice and sets
			// pauseFOrMoment on the traffic.
			if (isOutLastTime) {
				if (DogChaseIfOutCoro != null) {
					StopCoroutine (DogChaseIfOutCoro);
				}
				if (throwTrafficCoroutine != null) {
					StopCoroutine (throwTrafficCoroutine);
				}
				TrafficRedefined.trafficRedefined.pauseFOrMoment = true;

				yield return new WaitForSeconds (0.5f);
				if (toShowDogGameOverWithPause <= 0) {
					DogTutsUI.dogTutsUI.gameRestartNotification.SetActive (true);
					toShowDogGameOverWithPause++;
					previousScale = Time.fixedDeltaTime;
					StartCoroutine (LerpToTimeScale (0.5f));
				} else {
					DogTutsUI.dogTutsUI.gameRestartNotificationWithoutPause.SetActive (true);
				}
				DogTutsUI.dogTutsUI.dogSlowHighSpeedNoti.SetActive (false);

				yield return new WaitForSeconds (2.0f);
			} else {
				startRealTimeOfStep = Time.realtimeSinceStartup;
				startTimeOfStep = Time.time;
				numberOfTimesUseCrashed = 0;

				yield return new WaitForSeconds (2.0f);
				DogTutsUI.dogTutsUI.Step4UIObj.SetActive (true);
			}



			// isOutLastTime is still set on the retry path here, so each delay shrinks from 2 s to
			// 0.5 s. It is cleared only after traffic starts, and the step 4a hint is then
			// skipped.
			if (!isOutLastTime) {
				yield return new WaitForSeconds (2.0f);
			} else {
				yield return new WaitForSeconds (0.5f);
			}
			TrafficRedefined.trafficRedefined.spawnDogTutorial (-7.0f, 335.0f);
			while (!DogStarter.dogStarter.isChasing) {
				if (!DogFeature.dogFeature.dog.activeInHierarchy) {
					TrafficRedefined.trafficRedefined.spawnDogTutorial (-7.0f, 335.0f);
					DogTutsUI.dogTutsUI.notificationSpeedIncrease.SetActive (true);
				}

				yield return 0;
			}
			if (!isOutLastTime) {
				yield return new WaitForSeconds (2.0f);
			} else {
				yield return new WaitForSeconds (0.5f);
			}
			throwTrafficCoroutine = ThrowTraffic();
			StartCoroutine (throwTrafficCoroutine);
			if (!isOutLastTime) {
				DogTutsUI.dogTutsUI.Step4aUIObj.SetActive (true);
			} else {
				isOutLastTime = false;
			}
			DogChaseIfOutCoro = DogChaseIfOut ();
			StartCoroutine (DogChaseIfOutCoro);

			while (DogStarter.dogStarter.isChasing) {
				// Uses the crash state instead of the dog's Chase state as the gate for the
				// closing-in hints.
				if (!LevelManager.levelManager.IsPlayerCrash && DogStarter.dogStarter.dc.zAway > -9.0f && !shownClosingIn && !isLerpingScale && Time.timeScale != 0) {
					//Dog Chasing now showing Closing in
					if (showOnlyOnceMaintainHS <= 0) {
						showOnlyOnceMaintainHS++;
						previousScale = Time.fixedDeltaTime;
						stopLerpingScale = false;
						StartCoroutine (LerpToTimeScale (0.2f));
						DogTutsUI.dogTutsUI.dogClosingInNotification.SetActive (true);
					} else if(PlayerController.playerController.mSpeed < 230.0f){
						DogTutsUI.dogTutsUI.dogSlowHighSpeedNoti.SetActive (true);
					}
				}
				if ((PlayerController.playerController.mSpeed > 240.0f) && DogTutsUI.dogTutsUI.dogSlowHighSpeedNoti.activeInHierarchy) {
					DogTutsUI.dogTutsUI.dogSlowHighSpeedNoti.SetActive (false);
				}
				yield return 0;
			}
			if (DogTutsUI.dogTutsUI.dogSlowHighSpeedNoti.activeInHierarchy) {
				DogTutsUI.dogTutsUI.dogSlowHighSpeedNoti.SetActive (false);
			}
			TrafficRedefined.trafficRedefined.pauseFOrMoment = true;
			yield return new WaitForSeconds (3.0f);
			// Setting this ends the ThrowTraffic loop at its next check and blocks DogChaseIfOut
			// from restarting any step.
			isStep4Complete = true;
			SaveAnalytics (STEP_4);
			DogTutsUI.dogTutsUI.step5TutorialFinish.SetActive (true);
			previousScale = Time.fixedDeltaTime;
			StartCoroutine (LerpToTimeScale (0.5f));
			shownClosingIn = false;
			StopCoroutine (DogChaseIfOutCoro);
			yield return 0;
		}

		public bool isStep5Complete { get; set; }

		/// <summary>
		/// Loops until the player lets a spawned dog despawn without it starting a chase. A chase
		/// counts as a failure: it finishes the dog timer, resets the level through
		/// ResetForDogWrong and shows an avoid notice. The first time that notice slows time.
		/// </summary>
		IEnumerator Step5(){
			// Puts a fresh, unstarted Step5 into runningStep, so any restart through runningStep
			// begins the step from its start.
			runningStep = Step5 ();
			while (!isStep5Complete) {
				// After the first failure isOutLastTime stays true, so every later pass takes the
				// 1.5 s wait and does not show step5UI again.
				if (isOutLastTime) {
					yield return new WaitForSeconds (1.5f);
				} else {
					yield return new WaitForSeconds (4.0f);
					DogTutsUI.dogTutsUI.step5UIObj.SetActive (true);
					previousScale = Time.fixedDeltaTime;
					StartCoroutine (LerpToTimeScale (0.5f));
				}
				yield return new WaitForSeconds (2.0f);
				TrafficRedefined.trafficRedefined.spawnDogTutorial (7.0f, 335.0f);
				while (!DogStarter.dogStarter.isChasing) {
					// Above 240 the drive-slower notice is shown; at 240 or below it is hidden.
					if (PlayerController.playerController.mSpeed > 240.0f) {
						if (!DogTutsUI.dogTutsUI.driveInSlowSpeedNoti.activeInHierarchy) {
							DogTutsUI.dogTutsUI.driveInSlowSpeedNoti.SetActive (true);
						}
					} else if (DogTutsUI.dogTutsUI.driveInSlowSpeedNoti.activeInHierarchy) {
						DogTutsUI.dogTutsUI.driveInSlowSpeedNoti.SetActive (false);
					}
					// The dog despawning before any chase is the success condition that ends the
					// whole loop.
					if (!DogFeature.dogFeature.dog.activeInHierarchy) {
						isStep5Complete = true;
						break;
					}
					yield return 0;
				}

				if (DogStarter.dogStarter.isChasing) {
					if (DogTutsUI.dogTutsUI.driveInSlowSpeedNoti.activeInHierarchy) {
						DogTutsUI.dogTutsUI.driveInSlowSpeedNoti.SetActive (false);
					}


					DogUI.dogUI.isFinishTimer = true;
					isOutLastTime = true;
					LevelManager.levelManager.ResetForDogWrong ();
					yield return new WaitForSeconds (1.0f);
					// Waits 1 s and then for the next fixed update after the reset before showing
					// the notice.
					yield return new WaitForFixedUpdate ();

					if (shownFInalStepOutNoti <= 0) {
						DogTutsUI.dogTutsUI.finalStepNotificationAvoid.SetActive (true);
						shownFInalStepOutNoti++;
						previousScale = Time.fixedDeltaTime;
						StartCoroutine (LerpToTimeScale (0.5f));
					} else {
						DogTutsUI.dogTutsUI.finalRestartDogNoti.SetActive (true);
					}

					yield return new WaitForSeconds (2.0f);
				}
				if (isStep5Complete) {
					break;
				}
				yield return 0;
			}
			DogTutsUI.dogTutsUI.step5TutorialFinish.SetActive (true);
			previousScale = Time.fixedDeltaTime;
			StartCoroutine (LerpToTimeScale (0.5f));
		}
	}
}
