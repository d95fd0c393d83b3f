/*
 * Turns on a target object enableAfterSecs seconds after this component is enabled.
 */
using UnityEngine;

namespace Nordatia
{
    public class ActivateAfterX : MonoBehaviour
    {
        public GameObject enableTHisObject;
        public float enableAfterSecs = 2f;

        private void OnEnable()
        {
            // Invoke looks up EnableIt by its name, so renaming that method breaks this call.
            Invoke("EnableIt", enableAfterSecs);
        }
        public void EnableIt()
        {
            enableTHisObject.SetActive(true);
        }
    }
}
