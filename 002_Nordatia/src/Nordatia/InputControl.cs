/*
 * Input modes (accel, drag, btn) and a serialisable pairing of a store character with its price.
 */
using System;
using UnityEngine;


namespace Nordatia{
	public enum InputCaontrol
	{
		accel,drag,btn
	}
	#region structs
	[Serializable]
	public struct PricesForPlayers{
		public FocusPlayerInStore playerName;
		public int price;
	}
	#endregion
}
