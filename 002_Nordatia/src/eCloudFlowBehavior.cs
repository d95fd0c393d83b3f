/*
 * Cloud flow options: switch between left and right, or all flow the same way.
 */
using UnityEngine;

public enum eCloudFlowBehavior 
{
	SwitchLeftRight,
	FlowTheSameWay
}
