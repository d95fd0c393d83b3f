/*
 * Runs a level's helicopter events from one MovementEffects coroutine. After a start threshold it
 * repeatedly shows the helicopter and its UI and times the run with a fill image. It then restores
 * the normal timer panel and waits for other code to set toSpawnHeli before hiding the helicopter.
 * Each run uses up one of maxHeliCopters, and the pauses between runs depend on tutorial mode, the
 * level's pattern curve and the player's transformer. The helicopter object is created only when
 * the level allows helicopters, and otherwise Start never starts the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;

namespace Nordatia
{
	public class HelicopterFeature : MonoBehaviour
	{
		#region AccessVariables
		public static HelicopterFeature heliLevel;

		public  GameObject heli
		{
			get { return helicopterObject; }
		}
		
		
		#endregion

		#region PrivateVariables

		private CoroutineHandle heliFeatureCOr;
		private GameObject helicopterObject;
		/// <summary>
		/// Set by other code when the current run may end; the coroutine waits for it after each
		/// run, and this class never clears it.
		/// </summary>
		public bool toSpawnHeli;
		public bool isTuts;
		public bool heliGoing;
		int maxHeliCounter=0;
		public bool isProperThrow;
		#endregion

		
		#region AwakeMethods

		void Awake ()
		{
			heliLevel = this;
			// Created far out of view only when the level has helicopters; otherwise heli stays
			// null, and Start returns before using it.
			if (LevelDataLoader.levelDataLoader.myLevelData.featuresData.maxHeliCopters > 0) { 
				helicopterObject = Instantiate (Resources.Load ("Helicopter_parent"), new Vector3 (0, 0, -500f), Quaternion.identity)as GameObject;
			}
		}

		#endregion

		void Start ()
		{
			isTuts = LevelDataLoader.levelDataLoader.myLevelData.isTutorial;
			maxHeliCounter = LevelDataLoader.levelDataLoader.myLevelData.featuresData.maxHeliCopters ;
			if (maxHeliCounter <= 0)
			{  
				return;
			}
			helicopterObject = helicopterObject.GetComponent<Transform> ().gameObject;
			heliFeatureCOr = Timing.RunCoroutine (startHeliCoroutine ());
			
		}

		/// <summary>
		/// Stops the helicopter coroutine when the component is disabled.
		/// </summary>
		private void OnDisable()
		{
			Timing.KillCoroutines (heliFeatureCOr);
			
			
		}

		/// <summary>
		/// Shows either the throw slider or the non-throw UI; hiding the slider also calls
		/// DeativateSlider.
		/// </summary>
		public void sliderToShow (bool visible)
		{
			UIManager.uiManager.activateSlider.SetActive (visible);
			UIManager.uiManager.helicopter_non_throw.SetActive (!visible);
			if(!visible)
			UIManager.uiManager.DeativateSlider();
		}

		#region ManageState

		IEnumerator<float> startHeliCoroutine ()
		{
			// Tutorials first wait three seconds.
			if(isTuts)
			yield	return Timing.WaitForSeconds (3f);
			float startTimerOfHeli=LevelDataLoader.levelDataLoader.myLevelData.featuresData.startTimerOfHeli;
			// Waits while progress is at or below startTimerOfHeli, but stops waiting once
			// getTimeOfGamePlay reports 20 or less.
			while (startTimerOfHeli>=LevelManager.levelManager.PercentageOfGamePlayCOmpleted() && LevelManager.levelManager.getTimeOfGamePlay()>20 )
			{
				yield return Timing.WaitForSeconds (1f);
				
			}
			
			while (maxHeliCounter > 0)
			{
				// Frames where the game is over or won, or the transformer runs, are skipped
				// without spending a helicopter.
				if(LevelManager.levelManager.isGameOver()||PlayerController.playerController.isTransformerGoing||LevelManager.levelManager.isGameWon())
				{
					yield return 0;
					continue;
				}
				yield return Timing.WaitForSeconds (2f);
				LevelManager.levelManager.setHeliCOpterState (true);
				maxHeliCounter--;
				UIManager.uiManager.timerPanel.SetActive (false);
				UIManager.uiManager.activateSlider.SetActive (true);
				UIManager.uiManager.HeliCopterParent.SetActive (true);
				if (!isTuts)
				{

					UIManager.uiManager.HeliThrowButton.SetActive (true);
				}
				else
				{
					UIManager.uiManager.HeliThrowButton.SetActive (false);

				}
				heli.SetActive (true);
				
				HelicopterController.Helicopter.Activate ();
				heliGoing = true;
				
				
				float startTime = Time.time;
				float durationOfHeliCopter = Time.time + LevelDataLoader.levelDataLoader.myLevelData.featuresData.HeliCopterTime;
				float total = durationOfHeliCopter - startTime;
				// The run ends when HeliCopterTime has passed, except that tutorials and proper
				// throws keep it going. The transformer ends it at once, and in a tutorial the run
				// also ends when the helicopter is deactivated.
				while ((durationOfHeliCopter > Time.time||isTuts||PlayerController.playerController.isProperThrow)  && !PlayerController.playerController.isTransformerGoing)
				{
					// After a proper throw the helicopter UI is hidden, but the loop continues.
					if (PlayerController.playerController.isProperThrow)
					{
						if(UIManager.uiManager.HeliCopterParent.activeInHierarchy)
							UIManager.uiManager.HeliCopterParent.SetActive (false);
					}
					if (isTuts && !heli.activeInHierarchy)
					{
						break;
					}	
					UIManager.uiManager.HeliCopterTImerImage.fillAmount = (Time.time - startTime) / total;
					yield return 0;
				}
				
				
				UIManager.uiManager.timerPanel.SetActive (true);
				HelicopterController.Helicopter.HeliFinish ();

				LevelManager.levelManager.setHeliCOpterState (false);
				UIManager.uiManager.HeliCopterParent.SetActive (false);
				UIManager.uiManager.gamePlayTimerTM.enabled = true;

				while (!toSpawnHeli)
				{
					yield return 0;
				}
				heliGoing = false;
				heli.SetActive (false);
				
				if (!isTuts)
				{
					// The gap before the next run is 6-8 s, or 3-4 s in tutorials. Outside
					// tutorials it also waits for staticPatternController to pass 0.5, then for
					// the transformer to end.
					yield return Timing.WaitForSeconds (RandomNumber.provideRnd (6f, 8f));
				}
				else
				{
					yield return Timing.WaitForSeconds (RandomNumber.provideRnd (3f, 4f));
				}
								
				while (!isTuts&&LevelDataLoader.levelDataLoader.myLevelData.featuresData.staticPatternController.Evaluate (LevelManager.levelManager.PercentageOfGamePlayCOmpleted ()) <= 0.5f)
				{
					yield return Timing.WaitForSeconds (1f);
				}
				
				while (PlayerController.playerController.isTransformerGoing)
				{
					yield return Timing.WaitForSeconds (1f);
				}
				
			}
		}
		#endregion
	}
}
