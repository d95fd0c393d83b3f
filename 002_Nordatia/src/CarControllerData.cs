/*
 * Asset with two animation curves, created from the editor's CarData menu.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "CarData")]
public class CarControllerData:ScriptableObject
{
    public AnimationCurve xMovementCurve;
    public AnimationCurve yRotationCurve;
}
