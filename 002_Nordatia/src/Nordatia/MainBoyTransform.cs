/*
 * Runs one transform sequence for the mainBike rider and then returns the rider to the bike.
 * Activate stores the owning Transformer, and BasicSetup swaps the bike for the transform rig.
 * Timer and InAirIdle then run side by side: InAirIdle lifts the rider and drives the camera
 * curves. Timer drains the slider and, on timeout or crash, kills InAirIdle and starts
 * CrashingTuts or Finish. Finish lowers the rider and calls ReverseSetup, which restores the bike
 * and clears the shared flags. IsInSpeed and IsNotInSpeed cancel each other and adjust camera
 * distance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;
namespace Nordatia
{
	/// <summary>
	/// Transform behaviour for the mainBike rider; Transformer.Awake attaches it, and every run
	/// starts from Activate, which hands in the owning Transformer.
	/// </summary>
	public class MainBoyTransform : MonoBehaviour,ITransformable
	{
        /// <summary>
        /// Set by Activate; every other member reaches scene objects and state through it, so
        /// nothing here may run before Activate.
        /// </summary>
        Transformer parentTrans;
        Vector3 playerLastPosition;
        Quaternion playerLastRotation;
        /// <summary>
        /// Set by Timer when the countdown ends; InAirIdle waits on it, and ReverseSetup clears it.
        /// </summary>
        public bool isTimerEnd { get; set; }
        /// <summary>
        /// Set by Crash when the crash does not end the level. Timer's loop stops on it, Timer then
        /// picks CrashingTuts in the transformer tutorial, and ReverseSetup skips the exit music
        /// while it is set.
        /// </summary>
        public bool isStopByCrash { get; set; }
        /// <summary>
        /// The two speed flags mark which camera-distance routine owns zAway. While either is set,
        /// InAirIdle stops writing zAway, and each routine's loop ends when the other clears its
        /// flag.
        /// </summary>
        public bool isInSpeedRunning { get; set; }
        public bool isNotInSpeedRunning { get; set; }
        CoroutineHandle inAirIdleCoroutine;
        bool isVibrate;
        CoroutineHandle isInSpeedCOroutine;
        CoroutineHandle IsNotInSpeedRoutineCoro;
        /// <summary>
        /// Camera distance at the end of the entry curve (cameraCurve at 1); both speed routines
        /// measure from it.
        /// </summary>
        float camZForMovement;
        /// <summary>
        /// Subtracted from camZForMovement while in speed, so with a base of 20 the camera moves to
        /// 16.
        /// </summary>
        float inSPeedDistanceOfCamChanger = 4;
		public  void Activate(Transformer aParentTrans)
		{
            parentTrans = aParentTrans;
            BasicSetup();
            Timing.RunCoroutine(Timer());
            inAirIdleCoroutine = Timing.RunCoroutine(InAirIdle());
		}

        public void BasicSetup()
        {
            parentTrans.CrashOffNOS.SetActive(true);
            parentTrans.isCrashOCcured = false;
           

            // Buses stop spawning and the NOS object is hidden for the whole transform;
            // ReverseSetup turns bus spawning back on.
            TrafficRedefined.trafficRedefined.doNotSpawnBus = true;
            PlayerController.playerController.Nos.SetActive(false);

            // State goes back to enter here; InAirIdle moves it to inAir and Timer moves it to
            // exit.
            parentTrans.myTransState = Transformer.TransformState.enter;

            parentTrans.transformParticle.SetActive(true);
            parentTrans.playerAnimator.SetBool(parentTrans.EnterTransformInt, true);

            parentTrans.bikeObject.SetActive(false);
            parentTrans.bikeTransformObject.SetActive(true);
            // The old parent and local pose are saved here so ReverseSetup can put the model back.
            // A tutorial retry (CrashingTuts) calls BasicSetup again without ReverseSetup, with the
            // model still on the transform rig: the bike pose saved by the first call is kept, or the
            // model would stay on the rig that ReverseSetup deactivates.
            if (parentTrans.playerModel.parent != parentTrans.setPlayerModelOn)
            {
                parentTrans.resetTransform = parentTrans.playerModel.parent;

                playerLastPosition = parentTrans.playerModel.localPosition;
                playerLastRotation = parentTrans.playerModel.localRotation;
            }

            parentTrans.playerModel.parent = parentTrans.setPlayerModelOn;
            
            parentTrans.playerModel.localPosition = parentTrans.PlayerTransformPosition;

            PlayerController.playerController.ExplodeNearByCars(140, 0);

            // The carried package follows the rider onto the rig; ReverseSetup moves it back to
            // resetTransform.
            PackageActivator.packageActivator.currentActivePackage.parent = parentTrans.setPlayerModelOn;
            PackageActivator.packageActivator.myPackageController.SetPoistions(true);
        }

        public IEnumerator<float> Crash()
        {
            // Only the first crash in a run acts, until BasicSetup or CrashingTuts clears the
            // flag.
            if (parentTrans.isCrashOCcured)
            {
                yield break;
            }
            
            parentTrans.isCrashOCcured = true;
            // With the isStreetCollider preference at 1 a crash ends the level. Otherwise the
            // crash effects play, and isStopByCrash makes Timer end the transform early.
            if (SaveDataController.GetPlayPrefValue("isStreetCollider", 0) == 1)
            {
                PlayerController.playerController.GameOverLvl();
            }
            else
            {
                PlayerController.playerController.musicFOrGamePlay.TransformerCrash();
                parentTrans.onCrashobj.SetActive(true);
                parentTrans.onCrash.Play();
                isStopByCrash = true;
                parentTrans.CrashOffNOS.SetActive(false);
            }
            yield return 0f;
        }

        public IEnumerator<float> CrashingTuts()
        {
            parentTrans.isCrashOCcured = true;
            float duration = 1f;
            // Starting two frames in makes the first t slightly above zero, so the descent moves
            // on the very first frame.
            float elapsedTime = Time.deltaTime * 2;
            float tDelta = 0;

            float currentYTransform = PlayerController.playerController.yTrasnformpowerUp;
            float heightToGo = PlayerController.playerController.constY;

            Vector3 currentRotation = PlayerController.playerController.myChild.localEulerAngles;
            isStopByCrash = false;
            bool isDone = false;

            StreetLightManager.streetLightManager.doNotSpawnSL = true;
            StreetLightManager.streetLightManager.DisableAllActiveLights();
            StreetLightManager.streetLightManager.ResetSLTuts();


            parentTrans.transformParticle.SetActive(false);
            float currentCamZ = myFollowCam.MyFollow.zAway;
            // Runs the same descent and camera return as Finish, but without the flip, and it is
            // cut short near t 0.85.
            while (tDelta != 1f)
            {
                tDelta = elapsedTime / duration;
                PlayerController.playerController.yTrasnformpowerUp = Mathf.Lerp(currentYTransform, heightToGo, tDelta);

                myFollowCam.MyFollow.lerpZawayValue(currentCamZ, myFollowCam.MyFollow.parmanantZAway, tDelta);
                myFollowCam.MyFollow.yAway = parentTrans.OnFinishCameraYAway.Evaluate(1f - tDelta);


                // Crossing 0.85 forces tDelta to 1, so the tutorial callback fires once and the
                // loop exits after this frame; with a 1 s duration that is roughly 0.85 s in.
                if (!isDone && tDelta > 0.85)
                {
                    tDelta = 1;
                    TransformerTutorials.transformerTutorials.isCrashTrans();
                }
               
                elapsedTime += Time.deltaTime;
                if (elapsedTime > duration)
                {
                    elapsedTime = duration;
                }
                yield return 0f;
            }

            // Clearing the flag and calling Transformer.Activate restarts the whole transform.
            // BasicSetup then runs again without ReverseSetup, and the usage counters rise again.
            parentTrans.isCrashOCcured = false;
			Transformer.instance.Activate ();
            yield return 0f;
        }

        public IEnumerator<float> Finish()
        {
            UIManager.uiManager.TransformerUIAnimator.SetBool(parentTrans.activateClearLane, false);
            float duration =  1f;
            float elapsedTime = Time.deltaTime * 2;
            float tDelta = 0;
            
            float currentYTransform = PlayerController.playerController.yTrasnformpowerUp;
            float heightToGo = PlayerController.playerController.constY;
            
            Vector3 currentRotation = PlayerController.playerController.myChild.localEulerAngles;
            
            bool isDone = false;

            parentTrans.transformParticle.SetActive(false);
            float currentCamZ = myFollowCam.MyFollow.zAway;
            while (tDelta != 1f)
            {
                tDelta = elapsedTime / duration;
                PlayerController.playerController.yTrasnformpowerUp = Mathf.Lerp(currentYTransform, heightToGo, tDelta);
                
                myFollowCam.MyFollow.lerpZawayValue(currentCamZ, myFollowCam.MyFollow.parmanantZAway, tDelta);
                // The Y curve is read backwards (1 - t), so at t 0 it gives the curve's end value
                // and at t 1 its start value.
                myFollowCam.MyFollow.yAway = parentTrans.OnFinishCameraYAway.Evaluate(1f - tDelta);
                // isVibrate is never set in this class, so the camera pitch follows
                // vibrationCurve, also read backwards, through the whole descent.
                if (!isVibrate)
                {
                    myFollowCam.MyFollow.myTransform.rotation = Quaternion.Euler(parentTrans.vibrationCurve.Evaluate(1f - tDelta), 0, 0);
                }


                // Up to t 0.55 the rider's pitch follows the OnFinish curves from the starting
                // rotation. After that the child rolls toward z 360 with a per-frame lerp, and
                // once localEulerAngles.z passes 100 the bike is restored, once only, guarded by
                // isDone.
                if (!isDone)
                {
                    if (tDelta > 0.55)
                    {
                        PlayerController.playerController.myChild.localEulerAngles = Vector3.Lerp(PlayerController.playerController.myChild.localEulerAngles, new Vector3(0, 0, 360), Time.deltaTime * 3f);
                        if (PlayerController.playerController.myChild.localEulerAngles.z > 100)
                        {
                            isDone = true;
                            ReverseSetup();
                            PlayerController.playerController.ExplodeNearByCars(220, 8);
                        }
                    }
                    else
                    {
                        PlayerController.playerController.myChild.localEulerAngles = Vector3.Lerp(currentRotation, new Vector3(parentTrans.OnFinishandleOfROt.Evaluate(tDelta), 0, 0), parentTrans.OnFinishPlayerCurve.Evaluate(tDelta));
                    }
                }
                

                elapsedTime += Time.deltaTime;
                if (elapsedTime > duration)
                {
                    elapsedTime = duration;
                }
                yield return 0f;
            }

            parentTrans.smokeOfTyreObj.SetActive(true);

            parentTrans.onCrash.Stop();
            parentTrans.onCrashobj.SetActive(false);

            float y = myFollowCam.MyFollow.yAway;
            float yAw = y + 5f;

            duration = 1f;
            elapsedTime = Time.deltaTime;
            tDelta = 0;
            while (tDelta != 1f)
            {
                tDelta = elapsedTime / duration;
                myFollowCam.MyFollow.yAway = parentTrans.bounceYAxis.Evaluate(tDelta);
               
                elapsedTime += Time.deltaTime;
                if (elapsedTime > duration)
                {
                    elapsedTime = duration;
                }
                yield return 0f;
            }

            yield return 0f;
        }

        /// <summary>
        /// Undoes BasicSetup: restores the bike, puts the player model back under the parent and
        /// local pose saved there, and clears every run flag so the next Activate starts fresh.
        /// </summary>
        void ReverseSetup()
        {
            TrafficRedefined.trafficRedefined.doNotSpawnBus = false;
            PlayerController.playerController.isTransformerGoing = false;
            // A crash already played its own music in Crash, so the exit cue plays only after a
            // normal timeout.
            if (!isStopByCrash)
            {
                PlayerController.playerController.musicFOrGamePlay.trnasfXit();
            }

            parentTrans.transformParticle.SetActive(true);
            parentTrans.playerAnimator.SetBool(parentTrans.EnterTransformInt, false);

            parentTrans.bikeObject.SetActive(true);
            parentTrans.playerModel.parent = parentTrans.resetTransform;
            parentTrans.playerModel.localPosition = playerLastPosition;
            parentTrans.playerModel.localRotation = playerLastRotation;
            
            PlayerController.playerController.myChild.localEulerAngles = new Vector3(0, 0, 0);

            parentTrans.bikeTransformObject.SetActive(false);

            NearMissCalculator.nearMissCalculator.UpdateUI();
            parentTrans.myTransState = Transformer.TransformState.enter;
            // The transform particle shows again now and is hidden by activateButton three seconds
            // later, which also calls ReduceTransformer; the string must match that method's name
            // for Invoke.
            Invoke("activateButton", 3);

            isTimerEnd  = false;
            isStopByCrash = false;
            isNotInSpeedRunning = false;
            isInSpeedRunning = false;

            PackageActivator.packageActivator.currentActivePackage.parent = parentTrans.resetTransform;
            PackageActivator.packageActivator.myPackageController.SetPoistions(false);
        }

        void activateButton()
        {
            NearMissCalculator.nearMissCalculator.ReduceTransformer();
            parentTrans.transformParticle.SetActive(false);
        }
        
		public IEnumerator<float> InAirIdle()
		{
			float heightToGo = 31.5f;

			float durationOfEntry = 1.5f;
			float elapsedTime = 0f;

			Transform myTransform = PlayerController.playerController.myTransform;
			float currentYTransform = PlayerController.playerController.yTrasnformpowerUp;

			Vector3 currentRotation = PlayerController.playerController.myChild.localEulerAngles;
			
			float t = 0;
            float CamZ = myFollowCam.MyFollow.zAway;
            float camY = myFollowCam.MyFollow.yAway * 0.5f;
            camZForMovement = parentTrans.cameraCurve.Evaluate(1);
            Quaternion currentCamRot = myFollowCam.MyFollow.myTransform.rotation;
            while (t != 1f)
			{

                

                t = elapsedTime / durationOfEntry;
				PlayerController.playerController.yTrasnformpowerUp = Mathf.Lerp(currentYTransform, heightToGo, t);

                // Pitch target is the negated andleOfROt value with roll 360, and curveRotational
                // shapes how quickly the rider reaches it.
                PlayerController.playerController.myChild.localEulerAngles = Vector3.Lerp(currentRotation, new Vector3(parentTrans.andleOfROt.Evaluate(t) * -1, 0, 360), parentTrans.curveRotational.Evaluate(t));
                // A running speed routine owns zAway, so the entry curve leaves it alone rather
                // than overwriting that adjustment.
                if (!isNotInSpeedRunning && !isInSpeedRunning)
                {
                    myFollowCam.MyFollow.zAway = parentTrans.cameraCurve.Evaluate(t);
                }
                myFollowCam.MyFollow.yAway = parentTrans.camHeight.Evaluate(t);
                myFollowCam.MyFollow.myTransform.rotation = Quaternion.Slerp(currentCamRot, Quaternion.Euler(parentTrans.rotateCameraCurve.Evaluate(t), 0, 0), t);

				elapsedTime += Time.deltaTime;

                // State switches to inAir once t passes 0.2, which is 0.3 s into the 1.5 s entry.
                if (t > 0.2f)
                {
                    parentTrans.myTransState = Transformer.TransformState.inAir;
                }
                    
				if (elapsedTime > durationOfEntry)
				{
					elapsedTime = durationOfEntry;
				}
				yield return 0f;
			}

            while (!isTimerEnd)
            {
                yield return 0;
            }

            yield return 0f;

		}

        public IEnumerator<float> Timer()
        {
            // Twelve seconds per use, 24 in the transformer tutorial. startDIff keeps that span,
            // so the slider fill is remaining time over total: 6 s left of 12 gives 0.5.
            float timerOfThisTransform = Time.time + 12f;
            if (LevelDataLoader.levelDataLoader.myLevelData.tutorials.TransformerTutorial)
            {
                timerOfThisTransform += 12f;
            }
                
            isTimerEnd = false;
            float startDIff = timerOfThisTransform - Time.time;

            while (timerOfThisTransform > Time.time && !isStopByCrash)
            {
                UIManager.uiManager.Transformer_Sldier.fillAmount = ( timerOfThisTransform - Time.time)/ startDIff;
                yield return 0f;
            }
            UIManager.uiManager.Transformer_Sldier.fillAmount = 0;
            isTimerEnd = true;
            
            // InAirIdle is stopped before the exit routine starts, so the two do not both write
            // camera and rider height.
            Timing.KillCoroutines(inAirIdleCoroutine);
            

            // Only a crash inside the transformer tutorial goes to CrashingTuts; a timeout, or a
            // crash in normal play, goes to Finish.
            if (isStopByCrash && LevelDataLoader.levelDataLoader.myLevelData.tutorials.TransformerTutorial)
            {
               Timing.RunCoroutine(CrashingTuts());
            }
            else
            {
                Timing.RunCoroutine(Finish());
            }

            parentTrans.myTransState = Transformer.TransformState.exit;

        }

        public void IsInSpeed()
        {
            isInSpeedCOroutine = Timing.RunCoroutine(IsInSpeedRoutine());
        }

        public IEnumerator<float> IsInSpeedRoutine()
        {
            Timing.KillCoroutines(IsNotInSpeedRoutineCoro);
            isNotInSpeedRunning = false;
            isInSpeedRunning = true;


            float targetZ = camZForMovement - inSPeedDistanceOfCamChanger;
            float elaspedTime = 0;
            float t = 0;
            float currentCamZ = myFollowCam.MyFollow.zAway;

            while (t < 1 && isInSpeedRunning)
            {
                t = elaspedTime / (1);
                // elaspedTime, not t, is passed in. At four times deltaTime it reaches 1 after
                // 0.25 s, and t, read before the increment, ends the loop on the following frame.
                myFollowCam.MyFollow.lerpZawayValue(currentCamZ, targetZ, elaspedTime);

                elaspedTime += Time.deltaTime * 4;
                if (elaspedTime > 1)
                {
                    elaspedTime = 1;
                }

                yield return 0;
            }

        }

        public void IsNotInSpeed()
        {
            IsNotInSpeedRoutineCoro = Timing.RunCoroutine(IsNotInSpeedRoutine());
        }

        public IEnumerator<float> IsNotInSpeedRoutine()
        {
            Timing.KillCoroutines(isInSpeedCOroutine);
            isInSpeedRunning = false;
            isNotInSpeedRunning = true;

            float camZ = myFollowCam.MyFollow.zAway;
            float targetZ = camZForMovement;
            float elaspedTime = 0;
            float t = 0;
            while (t < 1 && isNotInSpeedRunning)
            {
                t = elaspedTime / (1);
                myFollowCam.MyFollow.lerpZawayValue(camZ, targetZ, elaspedTime);

                elaspedTime += Time.deltaTime * 3;
                if (elaspedTime > 1)
                {
                    elaspedTime = 1;
                }

                yield return 0;
            }
        }

	}
}
