/*
 * The four swipe directions.
 */
using UnityEngine;

namespace Nordatia
{
	public enum SwipeDirection
	{
		Up,Down,Left,Right
	}
}
