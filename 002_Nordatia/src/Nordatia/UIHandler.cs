/*
 * Keeps the coins and bones labels in step with the save data. It refreshes them on enable and
 * again whenever SkipLevelManager raises its skip event. Awake stores the latest instance in a
 * static field so other code can reach it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Nordatia
{
    public class UIHandler : MonoBehaviour
    {
        public static UIHandler uiHandler;
        public TextMeshProUGUI coinsText, bonesText;
        public GameObject ExitPopUp;

        private void Awake()
        {
            uiHandler = this;
        }

        private void OnEnable()
        {
            SetCoinsAndBones(SaveDataController.GetSaveData());
            SkipLevelManager.SkipTheLevelEven += SkipLevelManager_SkipTheLevelEven;
        }

        private void OnDisable()
        {
            // Unsubscribes to match the subscription in OnEnable, so a disabled handler gets no
            // further skip events.
            SkipLevelManager.SkipTheLevelEven -= SkipLevelManager_SkipTheLevelEven;
        }

        void SkipLevelManager_SkipTheLevelEven(int obj)
        {
            SetCoinsAndBones(SaveDataController.GetSaveData());
        }

        public void SetCoinsAndBones(SaveData sd)
        {
            coinsText.text = sd.totalCoins.ToString();
            bonesText.text = sd.totalBones.ToString();
        }
    }
}
