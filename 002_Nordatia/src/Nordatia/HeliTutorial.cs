/*
 * Runs the helicopter tutorial as a chain of Unity coroutines. It waits for the helicopter intro,
 * then shows the first step until the player presses next while in the helicopter's lane. After
 * that it shows the throw button and the second step until next is pressed again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Nordatia
{
	public class HeliTutorial : MonoBehaviour
	{
		private bool next = false;
		private int steps = 1;

		public void NextStep()
		{
			// Presses made before the intro is done are ignored.
			if (HelicopterController.Helicopter.doneIntro)
				next = true;
			
		}

		// Use this for initialization
		void Start ()
		{
			StartCoroutine (TutorialBegin ());
		}

		IEnumerator TutorialBegin()
		{

			while (!HelicopterController.Helicopter.doneIntro)
			{
				yield return new WaitForSeconds (1);
			}
			yield return StartCoroutine (Step1 ());
			yield return 0;
			yield return StartCoroutine (Step2 ());


		}

		IEnumerator Step2()
		{
			UIManager.uiManager.HeliThrowButton.SetActive (true);
			UIManager.uiManager.tutorialScreen.step2HeliCopter.SetActive (true);
			while (!next)
			{
				yield return 0;
			}



			yield return 0;

		}

		IEnumerator Step1()
		{
			UIManager.uiManager.tutorialScreen.TutorialPanel.SetActive (true);
			UIManager.uiManager.HeliThrowButton.SetActive (false);
			UIManager.uiManager.tutorialScreen.heliCopterPanel.SetActive (true);
			
			UIManager.uiManager.tutorialScreen.step1OfHeliCopter.SetActive (true);
			

			// A press made while in the wrong lane stays stored until the player reaches the
			// helicopter's lane.
			while (!next || PlayerController.playerController.getPlayerLane() != HelicopterController.Helicopter.currentHeliLane)
			{
				yield return 0;
			}
			// Cleared so Step2 waits for a new press.
			next = false;
			
			UIManager.uiManager.tutorialScreen.step1OfHeliCopter.SetActive (false);
			yield return 0;

		}
	
	}
}
