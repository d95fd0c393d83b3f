/*
 * Holds shared string constants and the level-configuration assets for the game. PlayerPrefStorage
 * is a flat table of strings. Some are bare key names, some are prefixes or suffixes meant to be
 * joined with a number, and others are display text fragments whose trailing spaces and colons
 * expect a value appended. The Nordatia types are Unity data containers: three ScriptableObjects
 * that can be created from the Assets menu, and one serializable class nested inside LevelData, so
 * all of a level's settings, including its feature spawn limits, are edited together in one
 * inspector.
 */
using UnityEngine;

/// <summary>
/// Members that are static but not const can be reassigned at runtime, and every reader then sees
/// the new value. Const members are fixed at compile time and inlined into the code that uses them.
/// </summary>
public static class PlayerPrefStorage
{

    public static string GetCurrentLevelNumber = "CurrentLevelName";
    /// <summary>
    /// Has the same text as the ChoosePlayer constant further down, so both members name one entry.
    /// </summary>
    public static string CurrentPlayerChoosen = "ChoosePlayer";

    /// <summary>
    /// Prefix form meant for concatenation, e.g. "Level_" + 3 + Stars gives "Level_3_Stars".
    /// </summary>
    public static string LevelShortForm = "Level_";
    public static string TutorialShortForm = "Tutorial_";
    public static string Retries = "Retries_";
    public static string LevelWinCounter = "Wins_";
    public static string PlayerCrashCounter = "PlayerCrash";
    public const string Colon = ":";
    public static string Stars = "_Stars";
    public static string isLocked = "_isLocked";
    public static string percentage = "%"; 
    /// <summary>
    /// TotalSoreTxt holds identical text.
    /// </summary>
    public static string TotalScoreUIText = "Total Score : ";
    public static string CoinsEarned = "Coins Earned : ";
    public const string isSoundOn = "isSoundOn"; 
    public static string isLastTimeWon = "isLastTimeWon"; 
    public static string toPlayStarsAnim = "toPlayStarsAnim";
    public const string isFIrstTimeStore = "isFIrstTimeStore"; 
    public const string isRatingClicked = "isRatingClicked";
    public const string CanKTMBuy = "CanKTMBuy";
    public const string CanBlackBullBuy = "CanBlackBullBuy";
    public const string OverallVolume = "OverallVolume";
    public static string orthoSize = "orthographicSize";
    public const string OtherColon = "Other:";
    public const string numberOfTimesLostSession = "numberOfTimesLostSession";
    public static string NearMissesTxt = "Near Misses : ";
    public static string HighSpeedTxt = "High Speed : ";
    public static string TotalSoreTxt = "Total Score : ";
    public static string TotalCoinsTxt = "Total Coins : ";
    public static string TimeRemainTxt = "Time Remain : ";
    /// <summary>
    /// Ends with "=" and no trailing space, unlike EqualToChar, so anything appended directly sits
    /// flush against it.
    /// </summary>
    public static string LevelCompleteBonusText = "Mission Complete : Yes =";
    public static string LevelFailText = "Mission Complete : No =";
    public static string SChar = "s";
    public static string EqualToChar = " = ";
    public static string CChar = "c";
    /// <summary>
    /// Opens a bracket that brackerCloseStr closes; the caller supplies the text between them.
    /// </summary>
    public const string availableBonus = "(Available Offers : ";
    public static string Go = "GO";
    public const string isShownLowBonesMap = "isShownLowBonesMap";
    public const string brackerCloseStr = ")";
    public const string ChangeBikePricesDyanmicaly = "ChangeBikePricesDyanmicaly";
    public static string Plus = "+";
    public const string OfferUpdatesFreeBoxTxt = "Offer Updates In: ";
    public const string isAlreadySigned = "isAlreadySigned";
    public const string FirstTimeLoginInto = "FirstTimeLoginInto";
    public const string isToShowDogMsg = "isToShowDogMsg";
    public const string toChangeInHeli = "toChangeInHeli";
    public const string isStreetCollider = "isStreetCollider";
    public const string PW = "PW";
    public const string PL = "PL";
    /// <summary>
    /// Slash-separated paths with no file extension, one per playable character; the space in the
    /// girl path must match exactly.
    /// </summary>
    public const string pathToMainPlayer = "Players/Player";
    public const string pathToGirlPlayer = "Players/Player_girl 1";
    public const string pathToBlackPlayer = "Players/Player_black_boy";
    public const string isFirstTimeGameOpen = "isFirstTimeGameOpen";
    public const string toStrsReset = "toStrsReset";
    public const string isBlackBullLocked = "isBlackBullLocked";
    public const string ShowPanelStore = "ShowPanelStore";
    public const string isPitchbike = "isPitchbike";
     
    public const string musicType = "musicType";
    public const string isTwentyFinish_ = "isTwentyFinish_";
    public const string timesSkippedUsed = "timesSkippedUsed";
    public const string toShowIllegalInfo = "toShowIllegalInfo";
    public const string isSkipLevel = "isSkipLevel";
    public const string Selected = "Selected";
    public const string Select = "Select";
    public const string isDIscountedBlackBullPref = "isDIscountedBlackBullPref";
    public const string isDiscountedKtmPref = "isDiscountedKtmPref";
    /// <summary>
    /// YouNeedCoins, MoreCoinsTxt, a character name and BikeTxt line up into one sentence, e.g.
    /// "You need " + 500 + " more coins to unlock " + "Zara with Firebird" + " bike".
    /// </summary>
    public const string YouNeedCoins = "You need ";
    public const string MoreCoinsTxt = " more coins to unlock ";
    public const string ZaraCoinsNeed = "Zara with Firebird";
    public const string BikeTxt = " bike";
    public const string jimmyTxt = "Jimmy with Blackbull";
    public const string prefDogString = "isOutByDogValuesFetched";
    public const string is_out_by_dog = "is_out_by_dog";
    public const string bonus_coins = "bonus_coins";
    public const string bonus_coins_earned = "bonus_coins_earned";
    public const string ktm_price = "KTM_PRICE";
    public const string BlackBull_Price = "BLACK_BULL_PRICE";
    public const string setMode = "setMode";
    public const string ChoosePlayer = "ChoosePlayer";
    public const string isKTM_PRICE_SET = "isKtmPriceSet";
    public const string isBlack_Price_Set = "isBlackBullPRiceSet";
    public const string isOutByDogSet = "isOutByDogSet";
    public const string isKTMLocked = "isKTMLocked";
    public const string AlreadyRated = "AlreadyRated";
    public const string RunAdOnMap = "RunAdOnMap";
    public const string max_lvls_to_reduce_string = "max_lvls_to_reduce";
    public const string min_lvls_to_reduce_string = "min_lvls_to_reduce";
    /// <summary>
    /// The stored text ("red_diff_new") differs from the member name, so lookups must use the
    /// constant, not a spelled-out name.
    /// </summary>
    public const string reduce_diff_try_String = "red_diff_new";
    public const string is_level_diff_reduced = "is_lvl_dif_red";
    public const string CoinsStr = "Coins";
    public const string BonesStr = "Bones";
    public const string RewardStr = "Reward";
    public const string LevelWonStr = "LevelWon";
    public const string LevelLostStr = "LevelLost";
    public const string SpentStr = "Spent";
    public const string AdsStr = "Ads";
    public const string Buy_KTMStr = "Buy_KTM";
    public const string Buy_BBStr = "Buy_BB";
    public const string Skip_Level = "Skip_Lvl";
    public const string DRSStr = "DRSReward";
}

namespace Nordatia
{
    /// <summary>
    /// Adds an Assets &gt; Create menu entry so instances can be made as asset files.
    /// </summary>
    [CreateAssetMenu]
    public class AllParcelSetter : ScriptableObject
    {
        /// <summary>
        /// Underlying values run 0 to 11 in declaration order, so Level_1 is 0. Unity stores enums
        /// as integers, so reordering entries changes what existing assets refer to.
        /// </summary>
        public enum Levels
        {
           Level_1,  Level_2,  Level_3,  Level_4,  Level_5,  Level_6, 
            Level_7, Level_8, Level_9, Level_10, Level_11, Level_12
        };

        [System.Serializable]
        public struct ParcelsDictAsClass {


            public Levels levelsEnum;
            public PackageController.PackageName Parcelname;
        }
    }

    [CreateAssetMenu]
    public class EnviornmentPools : ScriptableObject {
        /// <summary>
        /// Filled in the inspector with references to pool components from the PathologicalGames
        /// pooling library.
        /// </summary>
        public PathologicalGames.SpawnPool[] enviornmentPools;
    }

    [CreateAssetMenu]
    public class LevelData : ScriptableObject {

        public int LevelNumber;
        [Tooltip("easy=0, medium = 1,  hard = 2")]
        public AnimationCurve difficulty;

        [Tooltip("easy=175, medium = 225,  max = 275")]
        public AnimationCurve patternDistanceCurve;
        [Tooltip("easy=175, medium = 225,  max = 275")]
        public AnimationCurve minDistanceBetweenCars;
        [Tooltip("no change=0, normal = 1,  force change = 2")]
        public AnimationCurve carLaneChangeAdjuster;
        [Tooltip("no change=0, normal = 1,  force change = 2")]
        public AnimationCurve distanceWhenToCHangeLane;
        [Tooltip("no change=0, normal = 1,  force change = 2")]
        public AnimationCurve speedOfLaneChanging;
        [Tooltip("snow=0, green = 1,  dsert = 2 cit = 3")]
        public AnimationCurve enviornmentSpawnner;
        [Tooltip("snow=0, green = 1,  dsert = 2 cit = 3")]
        public int[] enviornmentNumbers;
        
        public AnimationCurve speedOfCarsCurve;

        public PackageController.PackageName PackageToSpawn;

        /// <summary>
        /// Created with new, so a fresh instance starts with the feature defaults rather than null.
        /// </summary>
        public LevelData_features featuresData = new LevelData_features();

        
        public int LevelCompleteBonus = 1500;
        /// <summary>
        /// Range only limits the inspector slider; code can still assign any int.
        /// </summary>
        [Range(0, 5)]
        public int LevelCompleteExtraBonusBone = 1;
        [Range(30, 300)]
        public float GamePlayTimer = 50f;
        [Range(0, 6)]
        public float WaitBefore3Stars = 4f;

        [Range(0, 6)]
        public float WaitBefore2Stars = 2f;
        public bool isMainTUtorial = false;
        public bool isTutorial = false;
        public float gameWonLineDistance = 1150f;
        public Tutorials tutorials;
        public ListOfMiniObjectives miniObjectivesList = new ListOfMiniObjectives();
    }

    [System.Serializable]
    public class LevelData_features {
        /// <summary>
        /// Limited to 0–1 in the inspector, like every other startTimer field in this class.
        /// </summary>
        [Range(0, 1)]
        public float startTimerOfStaticPatter;

        [Tooltip("0-0.5 == no driving err, 0.5-1 == driving err spawn")]
        public AnimationCurve staticPatternController;

        [Range(0, 5)]
        public int maxStaticPattern = 2;

        [Tooltip("Timer Based")]
        [Range(0, 4)]
        [Space(8)]
        public int maxCrazyGirlPattern;
        [Range(1,2)]
        public int maxAtATimeDrivingGirl = 1;
        [Range(0, 1)]
        public float startTimerOfDrivingGirl;


        [Tooltip("0-0.5 == no driving err, 0.5-1 == driving err spawn")]
        public AnimationCurve drivingGirlController;

        [Space(8)]
        [Range(0, 6)]
        public int maxReverseControls;
        [Range(0, 1)]
        public float startTimerOfReverseControls;

        [Tooltip("0-0.5 == no reverse, 0.5-1 == reverse can spawn")]
        public AnimationCurve reverseSpawnController;

        [Range(0, 3)]
        [Tooltip("Timer Based")]
        [Space(8)]
        public int maxHeliCopters = 0;

        /// <summary>
        /// Unlike the count fields, the helicopter timings have no Range, so the inspector accepts
        /// any float.
        /// </summary>
        public float HeliCopterTime = 15f;
        public float HeliCOpterSLiderDiff = 1f;

        [Range(0, 1)]
        public float startTimerOfHeli;

        [Tooltip("0-0.5 == no driving err, 0.5-1 == driving err spawn")]
        public AnimationCurve helicopterController;

        [Space(8)]
        [Range(0, 8)]
        public int maxDogs = 1;

        [Range(0, 1)]
        public float startTimerOFDog;
        /// <summary>
        /// Defaults to 8 and, like the helicopter timings, has no inspector range.
        /// </summary>
        public float dogBoneTimer = 8f;

        [Tooltip("0-0.5 == no dog, 0.5-1 == dog can spawn")]
        public AnimationCurve dogSpawnController;

        [Space(5)]
        public bool isIllegal = false;

    }
}
