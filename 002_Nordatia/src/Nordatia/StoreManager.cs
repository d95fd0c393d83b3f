using GameAnalyticsSDK;
using TMPro;
using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// Bike store in the additive store scene. Bike prices live in the save (KTM_PRICE,
    /// BLACK_BULL_PRICE); a watched ad lowers a bike's price once; buying unlocks the bike.
    /// </summary>
    public class StoreManager : MonoBehaviour
    {
        public static StoreManager storeManager;
        public TextMeshProUGUI coinsText;
        public TextMeshProUGUI bonesText;
        public TextMeshProUGUI ktmPriceText;
        public TextMeshProUGUI blackBullPriceText;
        public TextMeshProUGUI messageText;
        [Range(0, 100)]
        public int discountPercent = 20;

        void Awake()
        {
            storeManager = this;
        }

        void Start()
        {
            updateCoinnAndBones();
        }

        public void updateCoinnAndBones()
        {
            SaveData sd = SaveDataController.GetSaveData();
            coinsText.text = sd.totalCoins.ToString();
            bonesText.text = sd.totalBones.ToString();
            ktmPriceText.text = IsLocked(PlayerPrefStorage.isKTMLocked) ? sd.KTM_PRICE + PlayerPrefStorage.CChar : PlayerPrefStorage.Select;
            blackBullPriceText.text = IsLocked(PlayerPrefStorage.isBlackBullLocked) ? sd.BLACK_BULL_PRICE + PlayerPrefStorage.CChar : PlayerPrefStorage.Select;
        }

        public void ktmDiscountApplied()
        {
            Discount(PlayerPrefStorage.isDiscountedKtmPref, ref SaveDataController.GetSaveData().KTM_PRICE);
        }

        public void BlackBullDiscountApplied()
        {
            Discount(PlayerPrefStorage.isDIscountedBlackBullPref, ref SaveDataController.GetSaveData().BLACK_BULL_PRICE);
        }

        public void BuyKtm()
        {
            Buy(PlayerPrefStorage.isKTMLocked, SaveDataController.GetSaveData().KTM_PRICE, PlayerPrefStorage.ZaraCoinsNeed, PlayerPrefStorage.Buy_KTMStr);
        }

        public void BuyBlackBull()
        {
            Buy(PlayerPrefStorage.isBlackBullLocked, SaveDataController.GetSaveData().BLACK_BULL_PRICE, PlayerPrefStorage.jimmyTxt, PlayerPrefStorage.Buy_BBStr);
        }

        /// <summary>
        /// Bikes start locked (a missing key reads 1).
        /// </summary>
        static bool IsLocked(string key)
        {
            return SaveDataController.GetPlayPrefValue(key, 1) == 1;
        }

        /// <summary>
        /// Stores the rider the store popup or the debug panel picks (ChoosePlayer 0-1 the boy, 2-3 Jimmy on the
        /// Black Bull, 4-5 Zara on the KTM); a rider whose bike is not bought yet is not chosen.
        /// </summary>
        public static void ChooseRider(int choosePlayer)
        {
            if (choosePlayer >= 4 && IsLocked(PlayerPrefStorage.isKTMLocked))
            {
                return;
            }
            if (choosePlayer >= 2 && choosePlayer < 4 && IsLocked(PlayerPrefStorage.isBlackBullLocked))
            {
                return;
            }
            SaveDataController.SetPlayerPrefValue(PlayerPrefStorage.ChoosePlayer, choosePlayer);
        }

        void Discount(string discountKey, ref int price)
        {
            if (SaveDataController.GetPlayPrefValue(discountKey, 0) == 1)
            {
                return;
            }
            price -= price * discountPercent / 100;
            // Saves the lowered price together with the flag.
            SaveDataController.SetPlayerPrefValue(discountKey, 1);
            updateCoinnAndBones();
        }

        void Buy(string lockKey, int price, string bikeName, string itemId)
        {
            SaveData sd = SaveDataController.GetSaveData();
            if (!IsLocked(lockKey))
            {
                return;
            }
            if (sd.totalCoins < price)
            {
                messageText.text = PlayerPrefStorage.YouNeedCoins + (price - sd.totalCoins) + PlayerPrefStorage.MoreCoinsTxt + bikeName + PlayerPrefStorage.BikeTxt;
                return;
            }
            sd.totalCoins -= price;
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, PlayerPrefStorage.CoinsStr, price, PlayerPrefStorage.SpentStr, itemId);
            SaveDataController.SetPlayerPrefValue(lockKey, 0);
            messageText.text = bikeName + " unlocked";
            PersistentUI.persistentUI.UpdateCoins();
        }
    }
}
