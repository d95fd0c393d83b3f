// Stand-in for the AKS animation helpers (AKSAnimation, Aks.AnimationHelper): a state-machine behaviour with a plain enter call.
using UnityEngine;

namespace AKSAnimation
{
    /// <summary>Calls OnStateEntered when the animator enters the state.</summary>
    public abstract class LogicalStateMachineBehaviour : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            OnStateEntered();
        }

        public virtual void OnStateEntered() { }
    }
}

namespace Aks.AnimationHelper
{
    /// <summary>Nothing of it is called by the game; this type makes the namespace exist.</summary>
    public static class AnimationHelperInfo
    {
    }
}
