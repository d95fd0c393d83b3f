/*
 * Drives the dog countdown shown on an energy bar in two timed phases. First the bar fills while
 * the bone button is hidden; then the button appears and the bar fills again until the dog leaves.
 * StartTImer and ResetTimer both kill any running countdown before starting a new one, so only one
 * runs at a time. Either phase ends early through KillTImerAsWell, the DogCrashed property or a
 * player crash.
 */
using System.Collections;
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;
using UnityEngine.UI;


namespace Nordatia
{
	public class DogUI : MonoBehaviour
	{
		#region AccessVariables

		public static DogUI dogUI;
		
		 /// <summary>
		 /// Set by KillTImerAsWell to end the running phase; cleared only at the normal end of
		 /// StartIt.
		 /// </summary>
		 public bool isFinishTimer
		{ 
			get;
			set;
		}

		public bool DogCrashed
		{
			get;
			set;
		}	
		#endregion
		#region PrivateVariables
			
		public GameObject energyBarObj;
		public GameObject boneBtn;
		public Image myEnergyBar;
		/// <summary>
		/// Handle of the running countdown, kept so it can be killed before a restart.
		/// </summary>
		private CoroutineHandle timerOfDogCoro;
		private bool isBackUpTime;
		private float backUpTime;
		public bool isDogTimerBeforeBone;

		#endregion
		
		private void Awake ()
		{
			dogUI = this;
		}
		
		public void StartTImer()
		{
			Timing.KillCoroutines (timerOfDogCoro);
			timerOfDogCoro = Timing.RunCoroutine (StartIt ());
		}
		public void  ResetTimer()
		{
		
			Timing.KillCoroutines (timerOfDogCoro);
			timerOfDogCoro = Timing.RunCoroutine (StartIt ());
		}
		public void KillTImerAsWell()
		{
			isFinishTimer = true;
		}
		IEnumerator<float> StartIt()
		{
			energyBarObj.SetActive (true);
			boneBtn.SetActive (false);
			float start = Time.time;
			// Phase one lasts dogBoneTimer seconds from level data.
			float timer = Time.time + LevelDataLoader.levelDataLoader.myLevelData.featuresData.dogBoneTimer;
			float total = timer - start;
			float elapsedTimeForPause = 0;
			isDogTimerBeforeBone = true;
			
			while (Time.time < timer  && !isFinishTimer&&!DogCrashed)
			{
				if (LevelManager.levelManager.IsPlayerCrash)
				{
					yield break;
				}
				// While the transformer runs, time is frozen by recording how much had elapsed
				// and how much was left when it began.
				while (PlayerController.playerController.isTransformerGoing)
				{
					if (!isBackUpTime)
					{
						isBackUpTime = true;
						backUpTime = timer - Time.time;
						elapsedTimeForPause = Time.time - start;
					}
					yield return 0;
				}
				
				if (isBackUpTime)
				{
					// Resuming also calls the dog controller's throwDogEvent_dogStarted.
					DogStarter.dogStarter.dc.throwDogEvent_dogStarted ();
					isBackUpTime = false;
					// After a pause the phase resumes with the time that was left when it began.
					timer = Time.time + backUpTime;
					// E.g. a 10 s phase paused after 4 s stores 6 s left and 4 s elapsed; on
					// resume at time T, timer is T+6 and start is T-4, so the bar continues from
					// 0.4.
					start = Time.time-elapsedTimeForPause;
					total = timer - start;
				}
				// In the last three seconds of phase one, traffic is told not to spawn buses.
				if (timer - Time.time < 3)
					TrafficRedefined.trafficRedefined.doNotSpawnBus = true;
				myEnergyBar.fillAmount = (Time.time - start) / total;
				yield return 0;
			}
			isDogTimerBeforeBone = false;
			energyBarObj.SetActive (false);
			// The bone button only appears if the dog did not crash.
			if(!DogCrashed)
				boneBtn.SetActive (true);
			start = Time.time;
			// Phase two lasts 16 minus dogBoneTimer seconds, e.g. 11 s when phase one took 5 s, so
			// the two phases add up to 16 s of running time.
			timer = Time.time + 8+(8-LevelDataLoader.levelDataLoader.myLevelData.featuresData.dogBoneTimer);
			total = timer - start;
			
			// If phase one ended through KillTImerAsWell, isFinishTimer is still true, so this
			// phase is skipped and the dog disappears at once.
			while (Time.time < timer  && !isFinishTimer&&!DogCrashed)
			{
				if (LevelManager.levelManager.IsPlayerCrash)
				{
					yield break;
				}
				while (PlayerController.playerController.isTransformerGoing)
				{
					if (!isBackUpTime)
					{
						isBackUpTime = true;
						backUpTime = timer - Time.time;
						elapsedTimeForPause = Time.time - start;
					}
					yield return 0;
				}
				
				if (isBackUpTime)
				{
					DogStarter.dogStarter.dc.throwDogEvent_dogStarted ();
					isBackUpTime = false;
					timer = Time.time + backUpTime;
					start = Time.time-elapsedTimeForPause;
					total = timer - start;
				}
				// Ends the countdown without DogDisAppear when the bone button is hidden while
				// bones are not marked as finished.
				if(!boneBtn.activeInHierarchy && !DogFeature.dogFeature.isBonesFinished)
					yield break;	
				myEnergyBar.fillAmount = (Time.time - start) / total;
				yield return 0;
			}
			// Only this normal end clears the flags; the player-crash exits leave them set.
			DogCrashed = false;
			isFinishTimer = false;
			DogDisAppear ();


		}
			
		
		
		
		/// <summary>
		/// Hides the bone button and lets the dog finish unless it has bitten the player.
		/// </summary>
		private void DogDisAppear()
		{	
			boneBtn.SetActive (false);
			if (!DogStarter.dogStarter.dc.playerBite)
			{
				DogStarter.dogStarter.dc.FinishDo ();
			}
		}
	}
}
