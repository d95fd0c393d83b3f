/*
 * Two serialisable structs: one with a bool flag per tutorial, and one that holds the scene
 * objects and text fields for the tutorial panels.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Nordatia
{
	#region structs
	[System.Serializable]
	public struct Tutorials
	{
		public bool MainTutorial;

		public bool HeliCopterTutorial;

		public bool DogTutorial;

		public bool DrivingGirl;

		public bool ReverseTutorial;

		public bool TransformerTutorial;

		public bool OneLaneClearTutorial;
	};

	/// <summary>
	/// Holds references to scene objects, not copies. Each field must be assigned in the inspector,
	/// or it stays null.
	/// </summary>
	[System.Serializable]
	public struct TutorialsScreen
	{
		public GameObject TutorialPanel;

		public GameObject MainTUtorial;

		public GameObject heliCopterPanel;
		public GameObject step1OfHeliCopter;

		public GameObject step2HeliCopter;
    
		/// <summary>
		/// The helicopter step text uses a legacy UI Text, while the main notification uses a
		/// TextMeshProUGUI, so the two are set through different component types.
		/// </summary>
		public Text heliCopterStep1Text;
    
		public TMPro.TextMeshProUGUI mainTutorialNotification;
	}
	#endregion

}
