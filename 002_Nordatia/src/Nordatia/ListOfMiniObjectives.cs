/*
 * Serialisable mission-goal settings, shown in the Unity inspector: bool switches, each followed
 * by the threshold it uses.
 */
using System;
using UnityEngine;
namespace Nordatia
{
	#region structs
	[Serializable]
	public struct ListOfMiniObjectives
	{
		
		
		public bool CompleteWithoutPowerUp;


		public bool CompleteWithOnlyOnePowerUp;



		/// <summary>
		/// Space only adds inspector padding, which separates the groups of fields visually and
		/// does not change the data.
		/// </summary>
		[Space(5)]
		public bool MustUseTransformer;
		
		
		public bool MuseUseTransformerInX;
		
		public float TransformerUseInTimer;


		[Space(5)] 
		public bool NearMisses;
		
		public bool NearMissesInGivenTime;
		
		public float NearMissesTime;

		/// <summary>
		/// Range limits the inspector slider to 0 through 20. A value assigned from code is not
		/// clamped by this attribute.
		/// </summary>
		[Range(0,20)]
		public int TargetedNearMisses;



		[Space(5)] 
		public bool ThrowPackageOverCopter;


		[Space(5)] 
		public bool DoNotLetDogChases;

		public bool LetDogChase;

		/// <summary>
		/// The inspector limits this count to 0 through 3. As with TargetedNearMisses, code
		/// assignments are not clamped.
		/// </summary>
		[Range(0,3)]
		public int DogChaseCounter;
		

		[Space(5)] 
		public bool FullTimeSpeed;

		public bool FullSpeedForX;

		/// <summary>
		/// This timer goes with FullSpeedForX, just as TransformerUseInTimer goes with
		/// MuseUseTransformerInX and NearMissesTime goes with NearMissesInGivenTime.
		/// </summary>
		public float fullSpeedTimer;



		[Space(5)] 
		public bool FinishInTime;
		

	};

	#endregion
}
