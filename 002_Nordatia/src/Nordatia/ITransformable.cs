/*
 * Contract for an object that a Transformer drives: activation with its parent, basic setup, four
 * phase routines and speed-change hooks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Nordatia
{
	public interface ITransformable
	{
		void Activate(Transformer parent);
		void BasicSetup();
		/// <summary>
		/// Timer, InAirIdle, Finish and Crash return IEnumerator&lt;float&gt;, so a caller steps
		/// them as iterators over several frames instead of getting one result.
		/// </summary>
		IEnumerator<float> Timer();
		IEnumerator<float> InAirIdle();
		IEnumerator<float> Finish();
		IEnumerator<float> Crash();
		void IsInSpeed();
		void IsNotInSpeed();
		/// <summary>
		/// These four read-write flags expose the routines' progress so that other code can check
		/// or reset it.
		/// </summary>
		bool isTimerEnd { get; set; }
		bool isInSpeedRunning { get; set; }
		bool isNotInSpeedRunning { get; set; }
		bool isStopByCrash { get; set; }
	}
}
