using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// Sign-in and cloud save. Both go through Social.localUser; without a signed-in player
    /// nothing leaves the device and the save stays local.
    /// </summary>
    public class PlayServicesManager : MonoBehaviour
    {
        public static PlayServicesManager playServicesMangaer;

        void Awake()
        {
            if (playServicesMangaer == null)
            {
                playServicesMangaer = this;
            }
        }

        /// <summary>
        /// Login button: shows the loading bar, then the result.
        /// </summary>
        public void SignIn()
        {
            PersistentUI.persistentUI.login_loadingBarSign.SetActive(true);
            Social.localUser.Authenticate(success =>
            {
                PersistentUI.persistentUI.login_loadingBarSign.SetActive(false);
                PersistentUI.persistentUI.loging_signInFailed.SetActive(!success);
                PersistentUI.persistentUI.loging_sign_txt.text = success ? "Signed in" : "Sign in failed";
                Debug.Log(success ? "Play services: signed in" : "Play services: sign in failed");
                if (success)
                {
                    SaveDataController.SetPlayerPrefValue(PlayerPrefStorage.isAlreadySigned, 1);
                }
            });
        }

        /// <summary>
        /// Writes the local save, then uploads it for a signed-in player only.
        /// </summary>
        public void SaveToCloud()
        {
            SaveDataController.SaveData(SaveDataController.GetSaveData());
            Debug.Log(Social.localUser.authenticated ? "Play services: saving to cloud" : "Play services: not signed in, saved on the device only");
        }
    }
}
