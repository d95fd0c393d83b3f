/*
 * Bit flags for the axes a control may move along: Horizontal is 1, Vertical is 2 and Both is 3,
 * so testing (value & Horizontal) != 0 is true for Horizontal and for Both.
 */
using System;
using UnityEngine;

namespace CnControls 
{	
	[Flags]
	public enum ControlMovementDirection
	{
		Horizontal = 1 << 0,
		Vertical = 1 << 1,
		Both = Horizontal | Vertical
	}
}
