/*
 * Sets up tutorial levels from the loaded level data. Awake registers the static instance and
 * pauses traffic on main or ordinary tutorial levels. For each tutorial flag set, it adds the
 * matching TutorialsBase component, shows that tutorial's panel and hides power-up objects the
 * tutorial does not use. Start then locks the transformer and clear-lane buttons on tutorial
 * levels.
 */
using Nordatia;
using UnityEngine;
using UnityEngine.UI;

namespace Nordatia
{
    public class TutorialManager : MonoBehaviour
    {

        public static TutorialManager tutorialManager;
        public bool isWaitTraffic;
        public GameObject mainTutorialPanel;
        public GameObject transofmrerTutorial, dogTutorial, heliTutorial, dgTUtorial, reverseTutorial, oneLaneClear, oneLaneCLearPowerUp, transofmrerObj;

        public string tutorialName
        {
            get;
            set;
        }
        /// <summary>
        /// Component added for the level's tutorial; when more than one flag is set, the last
        /// matching branch below decides it.
        /// </summary>
        public TutorialsBase currentTutorialBase
        {
            get;
            set;
        }


        void Awake()
        {
            tutorialManager = this;
            // Both level kinds pause traffic and set isWaitTraffic; only the main tutorial also
            // shows mainTutorialPanel.
            if (LevelDataLoader.levelDataLoader.myLevelData.isMainTUtorial)
            {
                TrafficRedefined.trafficRedefined.pauseFOrMoment = true;
                isWaitTraffic = true;
                mainTutorialPanel.SetActive(true);
            }
            if (LevelDataLoader.levelDataLoader.myLevelData.isTutorial)
            {
                TrafficRedefined.trafficRedefined.pauseFOrMoment = true;
                isWaitTraffic = true;
            }

            // The flags are tested in this order, each with its own if, so several can apply.
            // Every match adds its component and shows its panel, but tutorialName and
            // currentTutorialBase keep the last match. OneLaneClearTutorial, tested last, turns
            // oneLaneCLearPowerUp back on.
            if (LevelDataLoader.levelDataLoader.myLevelData.tutorials.DogTutorial)
            {
                tutorialName = "DogTutorial";
                currentTutorialBase = gameObject.AddComponent<DogTutorials>();
                dogTutorial.SetActive(true);
                oneLaneCLearPowerUp.SetActive(false);
                transofmrerObj.SetActive(false);

            }
            if (LevelDataLoader.levelDataLoader.myLevelData.tutorials.HeliCopterTutorial)
            {
                tutorialName = "HeliCopterTutorial";
                currentTutorialBase = gameObject.AddComponent<HeliTutorials>();
                heliTutorial.SetActive(true);
                oneLaneCLearPowerUp.SetActive(false);
                transofmrerObj.SetActive(false);
            }

            if (LevelDataLoader.levelDataLoader.myLevelData.tutorials.DrivingGirl)
            {
                tutorialName = "DrivingGirl";
                currentTutorialBase = gameObject.AddComponent<DGTutorials>();
                dgTUtorial.SetActive(true);
                oneLaneCLearPowerUp.SetActive(false);
                transofmrerObj.SetActive(false);

            }
            if (LevelDataLoader.levelDataLoader.myLevelData.tutorials.ReverseTutorial)
            {
                tutorialName = "ReverseTutorial";
                currentTutorialBase = gameObject.AddComponent<ReverseControlTutorials>();
                reverseTutorial.SetActive(true);
                oneLaneCLearPowerUp.SetActive(false);
                transofmrerObj.SetActive(false);
            }
            // Unlike the other branches, this one leaves transofmrerObj as it is.
            if (LevelDataLoader.levelDataLoader.myLevelData.tutorials.TransformerTutorial)
            {
                tutorialName = "TransformerTutorial";
                currentTutorialBase = gameObject.AddComponent<TransformerTutorials>();
                oneLaneCLearPowerUp.SetActive(false);
                transofmrerTutorial.SetActive(true);
            }

            if (LevelDataLoader.levelDataLoader.myLevelData.tutorials.OneLaneClearTutorial)
            {
                tutorialName = "OneLaneClearTutorial";
                currentTutorialBase = gameObject.AddComponent<OneLaneCLearTutorials>();
                oneLaneCLearPowerUp.SetActive(true);
                oneLaneClear.SetActive(true);
                transofmrerObj.SetActive(false);
            }




        }
        /// <summary>
        /// Done in Start rather than Awake because UIManager.uiManager is assigned in
        /// UIManager.Awake, and every Awake in a loaded scene runs before any Start.
        /// </summary>
        void Start()
        {
            if (LevelDataLoader.levelDataLoader.myLevelData.isTutorial)
            {
                UIManager.uiManager.TransformerBtn.interactable = false;
                UIManager.uiManager.ClearLaneBtn.interactable = false;
            }
        }
    }
}
