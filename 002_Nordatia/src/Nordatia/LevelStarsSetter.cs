/*
 * Drives one level button on the level-select screen. In Start it reads the level's stars, win
 * count and retry count through SaveDataController, adds the stars to a total shared by all
 * buttons, and shows either a locked state or the counters and star sprites. OpenLevel either
 * opens the story pages or calls loadLevel directly. loadLevel saves the chosen level, refuses
 * level 8 below 18 total stars, and loads the game scene.
 */
using UnityEngine;
using UnityEngine .UI;
using NordatiaGames.progressManager;
using UnityEngine.SceneManagement;

namespace Nordatia
{
    public class LevelStarsSetter : MonoBehaviour
    {
        public int LevelNumber;
        public Sprite enableStar;
        public Sprite disableStar;
        public Image Star_1;
        public Image Star_2;
        public Image Star_3;
        public Button CUrrentBtn;
        public Image LockedImage;

        public Text SuccessCounter;
        public Text FailCounter;

        public GameObject Locked;

        public Text starsReqText;
        /// <summary>
        /// The story pages shown before the level while the settings' story toggle is on.
        /// </summary>
        public TypeWritingEffect story;

        /// <summary>
        /// Shared by every button. Each Awake zeroes it, and each Start adds its own stars. For
        /// objects active when the scene loads, all Awakes run before any Start, so the sum covers
        /// every button.
        /// </summary>
        static int totalStars=0;
        private void Awake()
        {
            totalStars = 0;
        }
        public int CurrentLevelName()
        {
            return LevelNumber;
        }

        /// <summary>
        /// The level button: with the story on (PlayerPrefs isShowStory 1, TrafficOnOff.ShowStory) the level's pages
        /// open and their Play button loads the level; otherwise the level loads at once.
        /// </summary>
        public void OpenLevel()
        {
            if (PlayerPrefs.GetInt("isShowStory") == 1)
            {
                // TypeWritingEffect.OnEnable reads the pages of the selected level.
                SaveDataController.GetSaveData().selectedLevel = LevelNumber;
                story.levelToPlay = this;
                story.gameObject.SetActive(true);
            }
            else
            {
                loadLevel(LevelNumber);
            }
        }

        public void loadLevel(int currentLevel)
        {
            SaveDataController.GetSaveData().selectedLevel = currentLevel;
            // Both values are stored before the level-8 check, so a refused attempt still leaves
            // level 8 recorded as selected.
            SaveDataController.SetPlayerPrefValue(PlayerPrefStorage.GetCurrentLevelNumber, currentLevel);
            
            if(LevelNumber==8)
            {
                // Example: with 14 total stars the text reads "You need 4 more to unlock this
                // level" and no scene loads.
                if (totalStars < 18)
                {
                    Locked.SetActive(true);
                    starsReqText.text = "You need " + (18 - totalStars) + " more to unlock this level";
                    return;
                }
            }

            // Resets the time scale so the loaded scene runs at normal speed whatever value it was
            // left at.
            Time.timeScale = 1f;
            // Every level number loads this same scene name; only the values stored above differ.
            SceneManager.LoadScene("main_screen_level_1");
        }

        void Start()
        {
            // Keys are built by concatenation, for level 3 LevelShortForm + 3 + Stars. A missing
            // key yields 0.
            int myStars = SaveDataController.GetPlayPrefValue(PlayerPrefStorage.LevelShortForm + LevelNumber + PlayerPrefStorage.Stars, 0);
            totalStars += myStars;
            // True unless the stored isLocked value is exactly 1, so a missing key (default 0)
            // also gives true.
            bool isPlayable = SaveDataController.GetPlayPrefValue(PlayerPrefStorage.LevelShortForm + LevelNumber + PlayerPrefStorage.isLocked, 0) == 1 ? false : true;
            // Level 1 always takes the else branch, so it always shows its counters and stars.
            if (isPlayable && LevelNumber != 1)
            {
                CUrrentBtn.interactable = false;
                LockedImage.enabled = true;
                SuccessCounter.transform.parent.gameObject.SetActive(false);
                FailCounter.transform.parent.gameObject.SetActive(false);
                Star_1.enabled = false;
                Star_2.enabled = false;
                Star_3.enabled = false;

            }
            else
            {
                SuccessCounter.enabled = true;
                FailCounter.enabled = true;
                SuccessCounter.text = "" + SaveDataController.GetPlayPrefValue(PlayerPrefStorage.LevelWinCounter + PlayerPrefStorage.LevelShortForm + LevelNumber, 0);
                FailCounter.text = "" + SaveDataController.GetPlayPrefValue(PlayerPrefStorage.Retries + PlayerPrefStorage.LevelShortForm + LevelNumber, 0);
                LockedImage.enabled = false;
                // A star count outside 0–3 matches no case and leaves the sprites as set in the
                // editor.
                switch (myStars)
                {
                    case 0:
                        Star_1.sprite = disableStar;
                        Star_2.sprite = disableStar;
                        Star_3.sprite = disableStar;
                        break;
                    case 1:
                        Star_1.sprite = enableStar;
                        Star_2.sprite = disableStar;
                        Star_3.sprite = disableStar;
                        break;
                    case 2:
                        Star_1.sprite = enableStar;
                        Star_2.sprite = enableStar;
                        Star_3.sprite = disableStar;
                        break;
                    case 3:
                        Star_1.sprite = enableStar;
                        Star_2.sprite = enableStar;
                        Star_3.sprite = enableStar;
                        break;

                }
            }

            
        }
    }

}
