/*
 * A single Restart hook that each implementer fills in.
 */
using UnityEngine;


namespace Nordatia
{
	public interface IRestartGame
	{
		void Restart();
	}
}
