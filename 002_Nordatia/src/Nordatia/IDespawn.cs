/*
 * Hook for objects that must disable themselves after the player crashes.
 */
using UnityEngine;


namespace Nordatia
{
	public interface IDespawn
	{
		void DisableAfterPlayerCrash();
	}
}
