/*
 * Shows coin and bone counters read from the saved totals; other code reaches it through a static
 * handle and calls an update method after changing a total.
 */
using UnityEngine;
using TMPro;

namespace Nordatia
{
    public class AdsUIUpdator : MonoBehaviour
    {
        public static AdsUIUpdator adsUiUpdator;
        public TextMeshProUGUI coinsTM;
        public TextMeshProUGUI bonesTM;

        private void Awake()
        {
            // Whichever instance wakes last overwrites this handle.
            adsUiUpdator = this;
        }

        public void UpdateBones()
        {
            bonesTM.text = (SaveDataController.GetSaveData().totalBones).ToString();
        }

        public void UpdateCoins()
        {
            coinsTM.text = (SaveDataController.GetSaveData().totalCoins).ToString();
        }
    }
}
