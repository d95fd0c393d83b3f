/*
 * Which axes random movement uses: none, a pair of axes, or all three.
 */
using UnityEngine;

public enum RandomMoveCoordinates
{
	None, 
	XY,
	XZ,
	YZ,
	XYZ
};
