/*
 * Plays the end-of-level results sequence as one MEC coroutine started by RunStatsUI. It first
 * sets up the skip-level message and the first-win bonus offer, then waits until thisObj is
 * active. Next it counts up the near-miss, high-speed, time and bonus coin lines over 1 s and the
 * score and coin totals over a further phase. After that it reveals the stars and counts in the
 * star coins over 0.5 s. Finally it shows the bone reward, stamps the panel and enables the
 * footer. All figures are read from the LevelManager, LevelStatsCounter, LevelDataLoader and
 * SaveDataController singletons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using MovementEffects;
using DG.Tweening;
using UnityEngine.UI;
using UIAddons;
using AdvertisementController;
using UnityEngine.SceneManagement;

namespace Nordatia
{
    public class StatsUI : MonoBehaviour
    {
        /// <summary>
        /// Analytics design event name, sent as "Other:" plus this value every time the win bonus
        /// offer is shown.
        /// </summary>
        public const string shownExtraBonus = "ShownGameWinBonus";

        //Level Complete Bonus
        private const string lvlBonusTxt = "EveryBody Loves it! \n Watch Sponsered Video to Earn ";
        /// <summary>
        /// The offer text is lvlBonusTxt, then half the level's LevelCompleteBonus, then
        /// lvlbonusTxt2 after isLevelComplete(7) or CoinsTxt otherwise.
        /// </summary>
        private const string lvlbonusTxt2 = " Coins & 3 Bones";
        private const string CoinsTxt = " Coins.";

        /// <summary>
        /// Hashed once so SetTrigger on StarsAniamtor takes an int instead of hashing the name on
        /// each run.
        /// </summary>
        private int runStarsTrig = Animator.StringToHash("runStars");

        public TextMeshProUGUI nearMissesTxt;
        public TextMeshProUGUI highSpeedTxt;
        public TextMeshProUGUI timeRemainTxt;
        public TextMeshProUGUI lvlCompleteBonusTxt;
        public TextMeshProUGUI TotalScoreTxt;
        public TextMeshProUGUI totalCoinsTxt;
        public TextMeshProUGUI CoinsTxtHeader;
        public TextMeshProUGUI BonesTxtHeader;
        public GameObject stamp;
        public GameObject star_1;
        public GameObject star_2;
        public GameObject star_3;
        public GameObject star_1_txt;
        public GameObject star_2_txt;
        public GameObject star_3_txt;
        public GameObject star_3_going_bones;
        public GameObject starsCOllection;
        public Animator StarsAniamtor;
        public CanvasGroup footerPanel;
        public GameObject boneNotification;
        public TextMeshProUGUI boneNotificationTxt;
        /// <summary>
        /// Results panel root; the coroutine polls its activeInHierarchy each frame and holds the
        /// count-up until it is shown.
        /// </summary>
        public GameObject thisObj;
        public GameObject levelWinExtraBonus;
        public TextMeshProUGUI levelWinExtraTxt;
        public GameObject showSkipKaMsg;

        /// <summary>
        /// Returns at once; the work runs in the coroutine, and each yield of 0f resumes it on the
        /// next frame.
        /// </summary>
        public void RunStatsUI()
        {
            Timing.RunCoroutine(NearMissesAndHighSpeedCalculator());
        }

        /// <summary>
        /// Hides the skip message on disable so it is not still up when the panel is next enabled;
        /// only the coroutine turns it on again.
        /// </summary>
        void OnDisable()
        {
            if (showSkipKaMsg.activeInHierarchy)
            {
                showSkipKaMsg.SetActive(false);
            }
        }

        IEnumerator<float> NearMissesAndHighSpeedCalculator()
        {
            // The skip offer appears only after isLevelComplete(23) and on a loss. The session
            // loss count is compared with half the current level number, so level 10 gives 5 and
            // the message shows once the stored count is 5 or more. The counter is then reset to
            // 0.
            if (PersistentUI.persistentUI.isLevelComplete(23))
            {
                if (LevelManager.levelManager.isGameWon() == false)
                {
                    int numberOfTimesLost = SaveDataController.GetPlayPrefValue("numberOfTimesLostSession", 0);
                    if (LevelManager.levelManager.GetCurrentLevelNumber() / 2 <= numberOfTimesLost)
                    {
                        showSkipKaMsg.SetActive(true);
                        SaveDataController.SetPlayerPrefValue("numberOfTimesLostSession", 0);
                    }
                }
            }

            //level Completed Bonus
            if (LevelManager.levelManager.isGameWon() == true && LevelStatsCounter.levelStatsCounter.isLevelWonFirstTime == true && PersistentUI.persistentUI && LevelManager.levelManager.isTutorials == false)
            {
                // Shown only on a first win of a non-tutorial level with PersistentUI present.
                // Both branches show the panel, point backPress at a closure that hides it, and
                // put half of LevelCompleteBonus in the text (200 gives 100). Only the bones
                // wording differs between them.
                if (PersistentUI.persistentUI.isLevelComplete(7))
                {
                    levelWinExtraBonus.SetActive(true);
                    LevelManager.levelManager.backPress = () =>
                    {

                        levelWinExtraBonus.SetActive(false);
                    };
                    levelWinExtraTxt.text = lvlBonusTxt + (LevelDataLoader.levelDataLoader.myLevelData.LevelCompleteBonus / 2).ToString() + lvlbonusTxt2;
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Other:" + shownExtraBonus);
                }
                else
                {
                    levelWinExtraBonus.SetActive(true);
                    LevelManager.levelManager.backPress = () =>
                    {

                        levelWinExtraBonus.SetActive(false);
                    };
                    levelWinExtraTxt.text = lvlBonusTxt + (LevelDataLoader.levelDataLoader.myLevelData.LevelCompleteBonus / 2).ToString() + CoinsTxt;
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Other:" + shownExtraBonus);
                }
            }

            // Polls once per frame until thisObj is active in the hierarchy, so the count-up does
            // not run on a hidden panel.
            while (thisObj.activeInHierarchy == false)
            {
                yield return 0f;
            }
            // ct is the 0 to 1 progress and et the elapsed time. Because et is clamped to
            // duration, ct becomes exactly 1f, and each while (ct != 1f) loop ends after one last
            // frame drawn at full value.
            float duration = 1f;
            float ct = 0f;
            float et = 0f;

            bool isLevelWonFirstTime = LevelStatsCounter.levelStatsCounter.isLevelWonFirstTime;
            float maxNearMisses = LevelStatsCounter.levelStatsCounter.NearMissCounter;
            // Each near miss is worth 5 coins and each high-speed count 10; on a win, each second
            // left is worth 10. For example, 4 near misses, 3 high speed and 12 s give 20 + 30 +
            // 120 = 170, and a first finish with a bonus of 200 makes totalCoinsEarned 370.
            float coinsEarnedThroughNearMiss = maxNearMisses * 5f;
            float maxHighSpeed = LevelStatsCounter.levelStatsCounter.totalHighSpeed;
            float coinsEarnedThroughHighSpeed = maxHighSpeed * 10f;
            float timeRemain = LevelManager.levelManager.getTimeOfGamePlay();
            float coinsEarnedThroughTimeRemain = 0;
            float totalScore = LevelStatsCounter.levelStatsCounter.GetScoreEarned();
            float totalCoinsEarned = coinsEarnedThroughHighSpeed + coinsEarnedThroughNearMiss;
            if (LevelManager.levelManager.isGameWon())
            {
                coinsEarnedThroughTimeRemain = timeRemain * 10f;
                totalCoinsEarned += coinsEarnedThroughTimeRemain;
                if (LevelStatsCounter.levelStatsCounter.isLevelAlreadyFinish == false)
                {
                    totalCoinsEarned += LevelDataLoader.levelDataLoader.myLevelData.LevelCompleteBonus;
                }
            }

            // Saved coin total minus the coins counted for this run; the coin line counts up
            // starting from this figure.
            float previousCoins = SaveDataController.GetSaveData().totalCoins - LevelStatsCounter.levelStatsCounter.currentCoinsEarned;

            totalCoinsTxt.text = previousCoins.ToString();

            float coinsTotal = SaveDataController.GetSaveData().totalCoins;

            float tempCoins = coinsTotal;
            // First phase, lasting 1 s: each stat line counts up from 0. The two totals use ct/2,
            // so they stand halfway when this phase ends.
            while (ct != 1f)
            {
                ct = et / duration;

                // Each line is rebuilt from PlayerPrefStorage pieces with the lerped values cast
                // to int; with 4 near misses, ct 0.5 shows 2 misses and 10 coins.
                nearMissesTxt.text = PlayerPrefStorage.NearMissesTxt + ((int)Mathf.Lerp(0, maxNearMisses, ct)) + PlayerPrefStorage.EqualToChar + ((int)Mathf.Lerp(0, coinsEarnedThroughNearMiss, ct)) + PlayerPrefStorage.CChar;
                highSpeedTxt.text = PlayerPrefStorage.HighSpeedTxt + ((int)Mathf.Lerp(0, maxHighSpeed, ct)) + PlayerPrefStorage.SChar + PlayerPrefStorage.EqualToChar + ((int)Mathf.Lerp(0, coinsEarnedThroughHighSpeed, ct)) + PlayerPrefStorage.CChar;
                timeRemainTxt.text = PlayerPrefStorage.TimeRemainTxt + ((int)Mathf.Lerp(0, timeRemain, ct)) + PlayerPrefStorage.SChar + PlayerPrefStorage.EqualToChar + ((int)Mathf.Lerp(0, coinsEarnedThroughTimeRemain, ct)) + PlayerPrefStorage.CChar;
                if (LevelManager.levelManager.isGameWon())
                {
                    if (LevelStatsCounter.levelStatsCounter.isLevelAlreadyFinish == false)
                    {
                        lvlCompleteBonusTxt.text = PlayerPrefStorage.LevelCompleteBonusText + ((int)Mathf.Lerp(0, LevelDataLoader.levelDataLoader.myLevelData.LevelCompleteBonus, ct)) + PlayerPrefStorage.CChar;
                    }
                    else
                    {
                        lvlCompleteBonusTxt.text = PlayerPrefStorage.LevelCompleteBonusText + "50" + PlayerPrefStorage.CChar;
                    }
                }
                else
                {
                    // On a loss the bonus line shows the fail label with 0.
                    lvlCompleteBonusTxt.text = PlayerPrefStorage.LevelFailText + 0 + PlayerPrefStorage.CChar;
                }
                    TotalScoreTxt.text = PlayerPrefStorage.TotalSoreTxt + ((int)Mathf.Lerp(0, totalScore, ct/2));
                    totalCoinsTxt.text = PlayerPrefStorage.TotalCoinsTxt + ((int)Mathf.Lerp(previousCoins, totalCoinsEarned, ct/2));
               

                et += Time.deltaTime;
                if (et > duration)
                {
                    et = duration;
                }
                yield return 0f;
            }


            // Second phase, lasting 1.5 s, for the two totals only. et is not reset and still
            // holds 1, so the first frame runs at ct = 1/1.5 ≈ 0.67 and the phase lasts the
            // remaining 0.5 s.
            duration = 1.5f;
            ct = 0f;
            while (ct != 1f)
            {
                ct = et / duration;

                TotalScoreTxt.text = PlayerPrefStorage.TotalSoreTxt + ((int)Mathf.Lerp(0, totalScore, ct));
                totalCoinsTxt.text = PlayerPrefStorage.TotalCoinsTxt + ((int)Mathf.Lerp(previousCoins, totalCoinsEarned, ct));


                et += Time.deltaTime;
                if (et > duration)
                {
                    et = duration;
                }
                yield return 0f;
            }

            yield return 0f;
            starsCOllection.SetActive(true);

            int stars = LevelStatsCounter.levelStatsCounter.starsEarned;

            // Each case turns off the stars above the count and hides the star texts when
            // newStarsEarnedThisLevel is 0 or less. Cases 1 to 3 play the star sound; 0 plays
            // none, and any value outside 0 to 3 changes nothing.
            switch (stars)
            {
                case 0:
                    star_1.SetActive(false);
                    star_2.SetActive(false);
                    star_3.SetActive(false);
                    break;

                case 1:
                    star_2.SetActive(false);
                    StarsSOund.starsSound.Stars1PlayAudio();
                    star_3.SetActive(false);
                    if (LevelStatsCounter.levelStatsCounter.newStarsEarnedThisLevel <= 0)
                    {
                        star_1_txt.SetActive(false);
                    }
                    break;
                case 2:
                    StarsSOund.starsSound.Stars1PlayAudio();
                    star_3.SetActive(false);
                    if (LevelStatsCounter.levelStatsCounter.newStarsEarnedThisLevel <= 0)
                    {
                        star_2_txt.SetActive(false);
                        star_1_txt.SetActive(false);
                    }
                    break;
                case 3:
                    StarsSOund.starsSound.Stars1PlayAudio();
                    if (LevelStatsCounter.levelStatsCounter.newStarsEarnedThisLevel <= 0)
                    {
                        // The bones marker under the third star stays only when new stars were
                        // earned this level and isBonesEarned is true.
                        star_3_going_bones.SetActive(false);
                        star_3_txt.SetActive(false);
                        star_2_txt.SetActive(false);
                        star_1_txt.SetActive(false);
                    }
                    if (LevelStatsCounter.levelStatsCounter.isBonesEarned == false)
                    {
                        star_3_going_bones.SetActive(false);
                    }
                    break;
                default: break;
            }

            // The trigger starts the star animation, and the 0.65 s wait lets it play before the
            // star coins are counted in.
            StarsAniamtor.SetTrigger(runStarsTrig);
            yield return Timing.WaitForSeconds(0.65f);
            // Third phase, lasting 0.5 s with et reset: the coin line counts from the previous end
            // value up by coinsEarnedThroughStars.
            float lastTotalCoins = totalCoinsEarned;
            ct = 0f;
            et = 0f;
            duration = 0.5f;
            totalCoinsEarned += LevelStatsCounter.levelStatsCounter.coinsEarnedThroughStars;
            while (ct != 1f)
            {
                ct = et / duration;

                totalCoinsTxt.text = PlayerPrefStorage.TotalCoinsTxt + ((int)Mathf.Lerp(lastTotalCoins, totalCoinsEarned, ct));
                CoinsTxtHeader.text = ((int)Mathf.Lerp(tempCoins, coinsTotal, ct)).ToString();
                et += Time.deltaTime;
                if (et > duration)
                {
                    et = duration;
                }
                yield return 0f;
            }

            // The bone popup appears only on a win with bones earned, showing the level's
            // LevelCompleteExtraBonusBone after the plus sign.
            if (LevelManager.levelManager.isGameWon() && LevelStatsCounter.levelStatsCounter.isBonesEarned == true)
            {
                boneNotification.SetActive(true);
                boneNotificationTxt.text = PlayerPrefStorage.Plus + LevelDataLoader.levelDataLoader.myLevelData.LevelCompleteExtraBonusBone.ToString();
            }

            BonesTxtHeader.text = SaveDataController.saveDataPersistent.totalBones.ToString();
            yield return Timing.WaitForSeconds(0.2f);
            // The footer is made visible and interactable only here, after every count-up and wait
            // has finished.
            stamp.SetActive(true);
            footerPanel.alpha = 1f;
            footerPanel.interactable = true;

        }
    }
}
