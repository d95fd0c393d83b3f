/*
 * The three bike identities: mainBike, ktmBike and bull.
 */
using UnityEngine;

namespace Nordatia
{
	public enum BikeName { mainBike, ktmBike, bull }
}
