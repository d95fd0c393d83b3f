/*
 * Per-step tutorial analytics record: the step name, two time measurements and an attempt count.
 */
using System;
using UnityEngine;


namespace Nordatia
{
	[Serializable]
	#region
	public struct TutorialsInformationAnalytics
	{
		public string StepName;
		public float RealTimeTaken;
		public float ActualTimeTaken;
		public int Attempts;
	};

	#endregion
}
