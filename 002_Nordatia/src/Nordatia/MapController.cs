using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Nordatia
{
	/// <summary>
	/// locked is 0, so a button state that was never assigned reads as locked.
	/// </summary>
	public enum MapButtonState
	{
		locked, unLocked, focused
	}
	public interface IMapButton
	{
		/// <summary>
		/// change the button controller state
		/// </summary>
		void ChangeState(int currentLevel);
		Transform GetwayPoint();
	}
}
