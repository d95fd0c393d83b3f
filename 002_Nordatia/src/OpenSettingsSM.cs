/*
 * Fires the main-menu animator's "enter" trigger whenever this logical state is entered.
 */
using UnityEngine;

using VacuumShaders.CurvedWorld;

using Aks.AnimationHelper;

using AKSAnimation;

public class OpenSettingsSM : LogicalStateMachineBehaviour
{
    public override void OnStateEntered()
    {
        AnimationHandlerMainMenu.animationHandlerMainMenu.myAnimator.SetTrigger("enter");
    }        

}
