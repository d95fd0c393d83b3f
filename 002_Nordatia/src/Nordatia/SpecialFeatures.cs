using UnityEngine;
using System.Collections;

namespace Nordatia
{
    public class SpecialFeatures : MonoBehaviour
    {
        public bool canSpecialFeatureBeActivated, destructGoingOn;
        public Transform destructObj;



        IEnumerator reActivateSpecialFeature()
        {
            yield return new WaitForSeconds(RandomNumber.provideRnd(10, 12));
            canSpecialFeatureBeActivated = true;
            destructGoingOn = false;
        }

        /// <summary>
        /// Blocks reuse and marks a destruct as running. Both reset after
        /// RandomNumber.provideRnd(10, 12) seconds. Always returns the same destructObj.
        /// </summary>
        public Transform proveRandomSpecialFeature()
        {
            canSpecialFeatureBeActivated = false;
            StartCoroutine(reActivateSpecialFeature());
            destructGoingOn = true;
            return destructObj;

        }
    }
}
