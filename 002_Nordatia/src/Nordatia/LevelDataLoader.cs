/*
 * Loads the current level's LevelData asset and switches on the feature components that the level
 * uses.
 */
using UnityEngine;

namespace Nordatia
{
	public class LevelDataLoader : MonoBehaviour
	{
		public static LevelDataLoader levelDataLoader;
		public LevelData myLevelData;

		void Awake ()
		{
			// Feature classes read levelDataLoader.myLevelData in their own Awake and Start, so
			// this must be set first.
			levelDataLoader = this;
			// A saved level of 0 means level 1; a TestScript value other than -1 overrides the
			// saved choice.
			int whichLevelToPlay = SaveDataController.GetSaveData ().selectedLevel == 0
				? 1
				: SaveDataController.GetSaveData ().selectedLevel;
			if (TestScript.testSript.whichLevelToLoad != -1)
			{
				whichLevelToPlay = TestScript.testSript.whichLevelToLoad;
			}
			// An asset already assigned in the inspector is kept; otherwise it is loaded from
			// Resources as Data/ followed by LevelShortForm and the level number.
			if (myLevelData == null)
			{
				myLevelData = Resources.Load ("Data/" + PlayerPrefStorage.LevelShortForm + whichLevelToPlay, typeof(LevelData)) as LevelData;
			}
			
			
		}
		/// <summary>
		/// Feature components on this object are enabled only when the level has any of that
		/// feature or, for dog and reverse controls, a matching tutorial.
		/// </summary>
		private void Start()
		{
			if (myLevelData.featuresData.maxHeliCopters > 0)
			{
				GetComponent<HelicopterFeature> ().enabled = true;
			}
			if (myLevelData.featuresData.maxDogs > 0 || (myLevelData.isTutorial && myLevelData.tutorials.DogTutorial))
			{
				GetComponent<DogFeature> ().enabled = true;
			
			}
			if (myLevelData.featuresData.maxReverseControls > 0 || (myLevelData.isTutorial && myLevelData.tutorials.ReverseTutorial))
			{
				GetComponent<ReverseControlFeature> ().enabled = true;

			}
					
		
		}
			
	}
	#region StructForCs
	/// <summary>
	/// Serializable bundle of game-state flags and the current level number, so Unity can show and
	/// store it as a field.
	/// </summary>
	[System.Serializable]
	public class GameStatesStruct
	{
		public bool isHeliGoing;
		public bool isGameWon;
		public bool isGameOver;
		public bool isGamePause;
		public int currentLevelNumber;


	}
	#endregion
}
