/*
 * Moves a UI slider back and forth between about 0.03 and 0.97 each frame while the static
 * startUpDown flag is set, at a speed chosen in Start from the level.
 */
using UnityEngine;
using UnityEngine.UI;
	
namespace Nordatia
{
	public class HeliSlider : MonoBehaviour
	{
		public Slider mySlider;

		private float dt;
		private float speedOfSLider = 1;
		private bool goUp = true;
		[HideInInspector]
		public bool isTuts;
		

		private void OnEnable()
		{
			mySlider.value = 0;
		}

		void Start ()
		{
			
			if (LevelDataLoader.levelDataLoader.myLevelData.isTutorial)
			{
				isTuts = true;
			}
			if (LevelManager.levelManager.GetCurrentLevelNumber () < 26) {
				// Below level 26 the speed is the saved selectedLevel divided by ten with integer
				// division and clamped to 1-10, e.g. level 23 gives 2; later levels take
				// HeliCOpterSLiderDiff.
				speedOfSLider *= Mathf.Clamp (SaveDataController.saveDataPersistent.selectedLevel / 10, 1, 10);
			} else {
				speedOfSLider = LevelDataLoader.levelDataLoader.myLevelData.featuresData.HeliCOpterSLiderDiff;
			}
						
		}
		/// <summary>
		/// Static, so one call to StartGoingUpDownSLider starts or stops every slider.
		/// </summary>
		public static bool startUpDown;
		public void  StartGoingUpDownSLider(bool isMove)
		{
			startUpDown = isMove;
		}
	
		void Update ()
		{
			if(!isTuts)
				dt = Time.deltaTime * speedOfSLider;
			else
				dt = (Time.unscaledDeltaTime<Time.unscaledTime)?Time.unscaledDeltaTime:Time.unscaledTime;
			
			if (startUpDown)
			{
				if (mySlider.value < 0.97f && goUp)
				{
					// Each step moves dt/1.5, so at speed 1 a full sweep takes about 1.5 s.
					mySlider.value = Mathf.MoveTowards (mySlider.value, 1f, dt/1.5f);
				}
				else
				{
					 goUp = false;
				}

				if (mySlider.value > 0.03 && !goUp)
				{
					mySlider.value = Mathf.MoveTowards (mySlider.value, 0, dt/1.5f);	
				}
				else
				{
					goUp = true;
				}
			}
			
		}

	
	
}
}
