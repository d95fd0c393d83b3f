// What the driving girl's idle clips "left_idle", "middle_idle" and "right_idle" would show: an armed girl's car body,
// which CarController.setAttributes leaves at x 0, held at her lane's x. A state behaviour of her animator.
using Nordatia;
using UnityEngine;

namespace Host
{
    public class DrivingGirlIdle : StateMachineBehaviour
    {
        /// <summary>The body's x in this lane (CarController lane spacing 7 for her).</summary>
        public float x;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Transform body = animator.GetComponent<DrivingGirl>().actualChildTrans;
            body.localPosition = new Vector3(x, body.localPosition.y, body.localPosition.z);
        }
    }
}
