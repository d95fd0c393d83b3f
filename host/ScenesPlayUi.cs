// Builds the gameplay scene's canvas: UIManager with every field the code reads, the end panels with StatsUI, the
// tutorial panels, and the buttons wired to the game's handlers as the scene would wire them.
using System;
using Nordatia;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class ScenesPlay
    {
        /// <summary>The canvas parts that are wired once the objects they call exist.</summary>
        sealed class Hud
        {
            /// <summary>
            /// The UIManager that BuildHud adds to the canvas. WireTutorials reads its clearLane
            /// and transformUI objects, and WirePowerUps reads its two power-up buttons, so both
            /// methods only work after BuildHud has filled it.
            /// </summary>
            public UIManager ui;
            /// <summary>
            /// The canvas root. BuildTutorialPanels parents every tutorial root directly under it,
            /// beside the gameplay panel rather than inside it.
            /// </summary>
            public Transform canvas;
            /// <summary>
            /// BuildTutorialPanels creates all of these tutorial roots inactive. shieldBtn keeps
            /// the shield button's GameObject, because BuildHud gives that button no listener and
            /// WirePowerUps attaches one once the SHieldPowerUp exists.
            /// </summary>
            public GameObject mainTuts, transformerTuts, dogTuts, heliTuts, dgTuts, reverseTuts, laneClearTuts, shieldBtn;

            /// <summary>
            /// Copies the tutorial roots into TutorialManager's fields and adds a tutorial street
            /// light under the manager's transform. It must run after BuildHud, because it reads
            /// fields BuildHud set; called earlier, it would store nulls.
            /// </summary>
            public void WireTutorials(TutorialManager tm)
            {
                tm.mainTutorialPanel = mainTuts; tm.transofmrerTutorial = transformerTuts; tm.dogTutorial = dogTuts;
                tm.heliTutorial = heliTuts; tm.dgTUtorial = dgTuts; tm.reverseTutorial = reverseTuts;
                // The lane-clear and transformer objects handed to the tutorial are the same ones
                // the HUD shows, so the tutorial and the power-up bar share one object each rather
                // than holding copies.
                tm.oneLaneClear = laneClearTuts; tm.oneLaneCLearPowerUp = ui.clearLane; tm.transofmrerObj = ui.transformUI;
                // The light is parented under the TutorialManager's transform on HazardLayer. Its
                // renderer, box and body are added before StreetLight, so they already exist when
                // that component is attached.
                GameObject light = Go("TutorialStreetLight", tm.transform, HazardLayer);
                Add<MeshRenderer>(light);
                Box(light, Vector3.zero, Vector3.one, true);
                Body(light, true);
                // Add returns the new component, so its tutorial flag is set in the same
                // statement.
                Add<StreetLight>(light).isTutsWithMarker = true;
            }

            /// <summary>
            /// Attaches the listeners that BuildHud left off by passing null to Btn. The
            /// Transformer listener reads Transformer.instance only when clicked, so the instance
            /// need not exist at wiring time. The other two bind to the given laneClear and shield
            /// objects now. Each call adds one more listener, so calling this twice makes every
            /// press fire twice.
            /// </summary>
            public void WirePowerUps(OneLaneClear laneClear, SHieldPowerUp shield)
            {
                // The rider, with his Transformer, is loaded by LevelManager when the scene wakes.
                ui.TransformerBtn.onClick.AddListener(() => Transformer.instance.Activate());
                ui.ClearLaneBtn.onClick.AddListener(laneClear.OneLaneC);
                // Only the shield's GameObject was kept, so its Button is fetched again here.
                shieldBtn.GetComponent<Button>().onClick.AddListener(shield.ActivateSHield);
            }
        }

        /// <summary>
        /// Creates the whole gameplay canvas and fills UIManager, LevelManager and the end-panel
        /// StatsUIs. Buttons that call LevelManager are bound here through lm's method groups. The
        /// power-up and tutorial wiring is left to the returned Hud's two Wire methods.
        /// </summary>
        static Hud BuildHud(LevelManager lm)
        {
            Hud h = new Hud();
            // A null parent leaves the canvas at the scene root, since Ui only parents when given
            // a transform.
            GameObject canvas = Ui("GameCanvas", null);
            Add<Canvas>(canvas);
            // The chained assignment stores one UIManager in both the Hud and the local used
            // below.
            UIManager ui = h.ui = Add<UIManager>(canvas);
            Transform c = h.canvas = canvas.transform;

            // HUD
            GameObject play = ui.gamePlayPanel = Ui("GamePlayPanel", c);
            // The gameplay panel's CanvasGroup is what UIManager keeps as gamePlayPause.
            ui.gamePlayPause = Add<CanvasGroup>(play);
            Transform p = play.transform;
            ui.brkActImgTxtTM = Tmp("Speed", p);
            ui.brkActImg = Img("BrakeImage", p);
            ui.currentSpeedTxtTM = Tmp("CurrentSpeed", p);
            ui.senseTexTM = Tmp("Sense", p);
            ui.scoreBoardTM = Tmp("Score", p);
            ui.timerPanel = Ui("TimerPanel", p);
            ui.timerPanelAnim = Add<Animator>(ui.timerPanel);
            ui.gamePlayTimerTM = Tmp("Timer", ui.timerPanel.transform);
            ui.GamePercentageSlider = Sld("Progress", p);
            ui.percentageComplTxt = Tmp("ProgressText", p);
            ui.MiniObjectiveTextTM = Tmp("MiniObjective", p);
            ui.middleOfScreenNotifcationstxtTM = Tmp("MiddleNote", p);
            // Tmp creates text enabled, so these two are switched off at the component level;
            // their GameObjects stay active.
            ui.middleOfScreenNotifcationstxtTM.enabled = false;
            ui.gameResumeTimerTM = Tmp("ResumeCount", p);
            ui.gameResumeTimerTM.enabled = false;
            // The near-miss counter starts at "0", while every other Tmp text starts empty.
            ui.nearMissTextTM = Tmp("NearMiss", p, "0");
            ui.nearMissCounterAnim = Ui("NearMissPop", p);
            ui.nearMissAnim = Add<Animator>(ui.nearMissCounterAnim);
            ui.NearMissFiller = Img("NearMissFill", p);
            ui.TransformerFiller = Img("TransformerFill", p);
            ui.edgeCornerRed = Img("EdgeRed", p);
            ui.normal_reduce = Img("NormalReduce", p);
            ui.end_reduce_timer = Img("EndReduceTimer", p);
            // The low-speed message is created inactive through Ui's third argument.
            ui.lowSpeedMsg = Ui("LowSpeed", p, false);
            // The pause button is not stored anywhere; its only link to the game is the
            // lm.GamePause listener bound here.
            Btn("PauseBtn", p, lm.GamePause);

            ui.PowerUpsParent = Ui("PowerUpsParent", p);
            Transform pu = ui.PowerUpsParent.transform;
            ui.clearLane = Ui("ClearLane", pu);
            ui.OneLaneCLearUIAnimator = Add<Animator>(ui.clearLane);
            // A null handler means Btn adds no listener; WirePowerUps adds the lane-clear action
            // later. The same holds for the transformer and shield buttons below.
            ui.ClearLaneBtn = Btn("ClearLaneBtn", ui.clearLane.transform, null);
            ui.OneLaneClearCtrTxt = Tmp("ClearLaneCount", ui.clearLane.transform);
            ui.ClearLane_Sldier = Img("ClearLaneSlider", ui.clearLane.transform);
            ui.transformUI = Ui("Transformer", pu);
            ui.TransformerUIAnimator = Add<Animator>(ui.transformUI);
            ui.TransformerBtn = Btn("TransformerBtn", ui.transformUI.transform, null);
            ui.transformerPowerupCtrTxt = Tmp("TransformerCount", ui.transformUI.transform);
            ui.Transformer_Sldier = Img("TransformerSlider", ui.transformUI.transform);
            ui.transformSlider = Sld("TransformSlider", ui.transformUI.transform);
            // One shield GameObject is stored in two places, as UIManager.shield and as
            // Hud.shieldBtn, for WirePowerUps.
            ui.shield = h.shieldBtn = Btn("ShieldBtn", pu, null).gameObject;

            // Dog and bone
            GameObject dogUi = Ui("DogUI", p);
            // DogUI, BoneUI and the bone Animator all live on the same DogUI object, so the
            // animation event added to that Animator can reach them.
            DogUI dui = Add<DogUI>(dogUi);
            Add<BoneUI>(dogUi);
            ui.dogUIBoneAniamtor = Add<Animator>(dogUi);
            // The bone counter's clip reveals the bone button hint at its end (BoneUI).
            HostLoop.AddAnimationEvent(ui.dogUIBoneAniamtor, "RunTextCounter", "EnableBoneButton", 0.5f);
            ui.boneCounterTxt = Tmp("BoneCount", dogUi.transform);
            ui.boneEnableUI = Ui("BoneEnable", dogUi.transform, false);
            dui.energyBarObj = Ui("DogEnergy", dogUi.transform, false);
            dui.myEnergyBar = Img("EnergyFill", dui.energyBarObj.transform);
            // DogBoneThrow and dui.boneBtn are the same object, once as a Button and once as its
            // GameObject.
            ui.DogBoneThrow = Btn("BoneBtn", dogUi.transform, null);
            dui.boneBtn = ui.DogBoneThrow.gameObject;
            // Every throw hides the bone button again. The next line hides it from the start, so
            // something else must show it before the first throw.
            ui.DogBoneThrow.onClick.AddListener(() => dui.boneBtn.SetActive(false));
            dui.boneBtn.SetActive(false);
            // With a null onOk, the NoBones panel's OK button only hides the panel.
            ui.NoBonesNotification = Panel("NoBones", p, null);

            // Helicopter
            ui.HeliCopterParent = Ui("HeliParent", p, false);
            ui.HeliCopterTImerImage = Img("HeliTimer", ui.HeliCopterParent.transform);
            ui.activateSlider = Ui("ActivateSlider", p, false);
            // Three helicopter slider variants, indexes 0 to 2, each built inactive with its own
            // HeliSlider. A fourth, separate one is kept for the tutorial.
            ui.HeliSliderType = new GameObject[3];
            for (int i = 0; i < 3; i++) ui.HeliSliderType[i] = HeliSliderGo("HeliSlider" + i, ui.activateSlider.transform);
            ui.HeliSliderTypeTutorial = HeliSliderGo("HeliSliderTuts", ui.activateSlider.transform);
            // The active slider starts as variant 0's Slider.
            ui.activeSlider = ui.HeliSliderType[0].GetComponent<Slider>();
            ui.helicopter_non_throw = Ui("HeliNonThrow", p, false);
            ui.HeliThrowButton = Ui("HeliThrowButton", p, false);
            // An EventTrigger is used instead of a Button, so pressing and releasing the throw
            // button are two separate events.
            EventTrigger trigger = Add<EventTrigger>(ui.HeliThrowButton);
            // On press, the handler goes through the static UIManager.uiManager, not the local ui,
            // then starts variant 0 moving. This happens even if activeSlider has since been
            // pointed at another variant.
            Entry(trigger, EventTriggerType.PointerDown, () =>
            {
                UIManager.uiManager.ActivateSlider();
                ui.HeliSliderType[0].GetComponent<HeliSlider>().StartGoingUpDownSLider(true);
            });
            // Release is bound to this UIManager's HeliThrowReleased, so a press followed by a
            // release runs one action and then the other.
            Entry(trigger, EventTriggerType.PointerUp, ui.HeliThrowReleased);
            ui.WrongThrowNotification = Ui("WrongThrow", p, false);
            ui.HeliTryAgaing = Ui("HeliTryAgain", p, false);

            // Reverse controls, packages (debug)
            ui.ReverseShockPanel = Ui("ReverseShock", p, false);
            ui.reverseControlTimerTM = Tmp("ReverseTimer", ui.ReverseShockPanel.transform);
            ui.reverseShockSliderAsImage = Img("ReverseSlider", ui.ReverseShockPanel.transform);
            // The package test panel is created active, unlike the other optional HUD panels.
            ui.PackageUiButtonsForTest = Ui("PackageTest", p);
            ui.newPackageUiTM = Tmp("NewPackage", ui.PackageUiButtonsForTest.transform);

            // Pause, game over, game won, loading
            GameObject pause = ui.gamePausePanel = Ui("PausePanel", c, false);
            ui.coinsTxtPause = Tmp("PauseCoins", pause.transform);
            ui.BonesUitxtPause = Tmp("PauseBones", pause.transform);
            Btn("ResumeBtn", pause.transform, lm.GameResume);
            // The restart button is kept as a GameObject so UIManager can show or hide it; its
            // listener calls lm.RestartLevel.
            ui.RestartBtn = Btn("PauseRestartBtn", pause.transform, lm.RestartLevel).gameObject;
            Btn("PauseHomeBtn", pause.transform, lm.BackToMap);
            // The same plus-two-bones handler is attached to buttons on the pause, won and
            // game-over panels.
            ui.pause_plusTwoBones = Btn("PausePlusTwoBones", pause.transform, ui.GetPlusTwoBonesGamePlay).gameObject;

            GameObject won = ui.GameWon = Ui("GameWonPanel", c, false);
            // Stats builds the won panel's StatsUI, for example with names like "WonTotalScore",
            // and gives it to lm.
            lm.gameWonStats = Stats(won, "Won");
            ui.coinsTxtPauseGameWon = Tmp("WonCoins", won.transform);
            ui.BonesUitxtPauseGameWon = Tmp("WonBones", won.transform);
            // The Home button sits inside the footer, so it stays invisible and unclickable until
            // the footer's CanvasGroup, which Stats sets to alpha 0 and not interactable, is
            // raised.
            Btn("WonHomeBtn", lm.gameWonStats.footerPanel.transform, lm.BackToMap);
            ui.gameWon_plusTwoBones = Btn("WonPlusTwoBones", won.transform, ui.GetPlusTwoBonesGamePlay).gameObject;

            GameObject over = lm.gameOverPanel = Ui("GameOverPanel", c, false);
            // The game-over stamp gets an Image and two Sprites that are created in code and named
            // only.
            GameOverStamp stamp = Add<GameOverStamp>(over);
            stamp.gameOverStamp = Img("Stamp", over.transform);
            stamp.gameOverByCrash = new Sprite { name = "stamp_crash" };
            stamp.gameOverByTimesUp = new Sprite { name = "stamp_times_up" };
            // Unlike the won panel, the game-over panel puts Retry, Home, Skip and plus-two-bones
            // on the panel itself. Its StatsUI footer holds no buttons.
            lm.gameOverStats = Stats(over, "Over");
            ui.coinsTxtGameOver = Tmp("OverCoins", over.transform);
            ui.BonesUitxtGameOver = Tmp("OverBones", over.transform);
            Btn("RetryBtn", over.transform, lm.RestartLevel);
            Btn("OverHomeBtn", over.transform, lm.BackToMap);
            ui.skipOver = Btn("SkipLevelBtn", over.transform, ui.SKipLevelLogic).gameObject;
            ui.gameOvr_plustwoBones = Btn("OverPlusTwoBones", over.transform, ui.GetPlusTwoBonesGamePlay).gameObject;

            // The device's back key (LevelManager also reads Escape), usable over every panel.
            Btn("BackBtn", c, lm.OnBackPressed);
            // The loading panel starts inactive, with its bar as a child slider.
            ui.LoadingPanel = Ui("LoadingPanel", c, false);
            ui.LoadingBar = Sld("LoadingBar", ui.LoadingPanel.transform);
            // TutorialsScreen is a plain object, not a component. All its panels sit under the
            // canvas, most inactive, and heliCopterStep1Text uses the legacy UI Text rather than
            // TextMeshPro.
            ui.tutorialScreen = new TutorialsScreen
            {
                TutorialPanel = Ui("TutorialPanel", c, false), MainTUtorial = Ui("MainTutorial", c, false),
                heliCopterPanel = Ui("HeliCopterPanel", c, false), step1OfHeliCopter = Ui("HeliStep1", c, false),
                step2HeliCopter = Ui("HeliStep2", c, false), heliCopterStep1Text = Add<Text>(Ui("HeliStep1Text", c)),
                mainTutorialNotification = Tmp("MainTutorialNote", c),
            };

            // The tutorial panels come last. The gameplay panel's transform is passed so the
            // helicopter tutorial's button holders end up inside the HUD.
            BuildTutorialPanels(h, p);
            return h;
        }

        /// <summary>StatsUI on an end panel (thisObj = the panel); the footer (buttons) shows when the count-up ends.</summary>
        static StatsUI Stats(GameObject panel, string prefix)
        {
            // The prefix ("Won" or "Over") keeps the two panels' child names apart; "Over" +
            // "TotalCoins" gives "OverTotalCoins".
            Transform t = panel.transform;
            StatsUI s = Add<StatsUI>(panel);
            s.thisObj = panel;
            s.nearMissesTxt = Tmp(prefix + "NearMisses", t);
            s.highSpeedTxt = Tmp(prefix + "HighSpeed", t);
            s.timeRemainTxt = Tmp(prefix + "TimeRemain", t);
            s.lvlCompleteBonusTxt = Tmp(prefix + "LevelBonus", t);
            s.TotalScoreTxt = Tmp(prefix + "TotalScore", t);
            s.totalCoinsTxt = Tmp(prefix + "TotalCoins", t);
            s.CoinsTxtHeader = Tmp(prefix + "CoinsHeader", t);
            s.BonesTxtHeader = Tmp(prefix + "BonesHeader", t);
            // The stamp starts hidden.
            s.stamp = Ui(prefix + "Stamp", t, false);
            // The stars group is created inactive with its Animator. The three stars, their "New"
            // texts and the bones marker are active children, so they appear as soon as the group
            // is shown.
            GameObject starsObj = s.starsCOllection = Ui(prefix + "Stars", t, false);
            s.StarsAniamtor = Add<Animator>(starsObj);
            s.star_1 = Ui(prefix + "Star1", starsObj.transform);
            s.star_2 = Ui(prefix + "Star2", starsObj.transform);
            s.star_3 = Ui(prefix + "Star3", starsObj.transform);
            s.star_1_txt = Ui(prefix + "Star1New", starsObj.transform);
            s.star_2_txt = Ui(prefix + "Star2New", starsObj.transform);
            s.star_3_txt = Ui(prefix + "Star3New", starsObj.transform);
            s.star_3_going_bones = Ui(prefix + "Star3Bones", starsObj.transform);
            GameObject footer = Ui(prefix + "Footer", t);
            s.footerPanel = Add<CanvasGroup>(footer);
            // The footer starts fully transparent and ignores input, even though its GameObject is
            // active.
            s.footerPanel.alpha = 0; s.footerPanel.interactable = false;
            s.boneNotification = Ui(prefix + "BonesEarned", t, false);
            s.boneNotificationTxt = Tmp(prefix + "BonesEarnedText", s.boneNotification.transform);
            s.levelWinExtraBonus = Ui(prefix + "ExtraBonus", t, false);
            s.levelWinExtraTxt = Tmp(prefix + "ExtraBonusText", s.levelWinExtraBonus.transform);
            // These listeners look up the static UIManager.uiManager only when clicked, so the
            // panel can be built before that static is read.
            Btn(prefix + "ExtraBonusWatch", s.levelWinExtraBonus.transform, () => UIManager.uiManager.LevelWiNExtraBonus());
            // Closing the extra-bonus box only hides it and calls nothing else.
            Btn(prefix + "ExtraBonusClose", s.levelWinExtraBonus.transform, () => s.levelWinExtraBonus.SetActive(false));
            s.showSkipKaMsg = Ui(prefix + "SkipOffer", t, false);
            // The skip offer has only a Yes button here, which calls SKipLevelLogic through the
            // static UIManager.
            Btn(prefix + "SkipOfferYes", s.showSkipKaMsg.transform, () => UIManager.uiManager.SKipLevelLogic());
            return s;
        }

        /// <summary>TutorialManager's panels (inactive) with the hint panels and their OK/Finish buttons.</summary>
        static void BuildTutorialPanels(Hud h, Transform hud)
        {
            // Every tutorial root is created inactive directly under the canvas. Hint panels come
            // from Panel, so each one has an OK button that hides it before running its action.
            Transform c = h.canvas;
            h.mainTuts = Ui("MainTutorialPanel", c, false);
            MainTutorialsTutsUI main = Add<MainTutorialsTutsUI>(h.mainTuts);
            // Only step 1's OK calls ResetFirstStep, bound to main now. Steps 2 and 3 pass null,
            // so their OK buttons only hide the panel.
            main.Step1UIObj = Panel("MainTutsStep1", h.mainTuts.transform, main.ResetFirstStep);
            main.Step2UIObj = Panel("MainTutsStep2", h.mainTuts.transform, null);
            main.Step3UIObj = Panel("MainTutsStep3", h.mainTuts.transform, null);
            h.transformerTuts = Ui("TransformerTutorial", c, false);
            h.dgTuts = Ui("DGTutorialPanel", c, false);

            h.dogTuts = Ui("DogTutorial", c, false);
            DogTutsUI dog = Add<DogTutsUI>(h.dogTuts);
            Transform d = h.dogTuts.transform;
            // One shared reset that calls ResetTimeScale when clicked. Most dog hint panels use it
            // after hiding themselves.
            Action reset = () => dog.ResetTimeScale();
            dog.Step1UIObj = Panel("DogStep1", d, reset);
            dog.Step2UIObj = Panel("DogStep2", d, reset);
            // Step 2a's OK first resets the time scale without the arrow, then enables the bone
            // button's interaction, in that order.
            dog.Step2aUIObj = Panel("DogStep2a", d, () => { dog.ResetTimeScalewithoutArrow(); dog.EnableBoneInteractble(); });
            dog.Step3UIObj = Panel("DogStep3", d, reset);
            // Step 3a's OK resets the time scale and then calls Reset3rdStepUI.
            dog.Step3aUIObj = Panel("DogStep3a", d, () => { dog.ResetTimeScale(); dog.Reset3rdStepUI(); });
            dog.step3aFirstReset = Panel("DogStep3aReset", d, reset);
            dog.Step4UIObj = Panel("DogStep4", d, reset);
            dog.Step4aUIObj = Panel("DogStep4a", d, reset);
            dog.step5UIObj = Panel("DogStep5", d, reset);
            // The last dog panel's OK ends the tutorial through FInishedTUtorial instead of
            // resetting the time scale.
            dog.step5TutorialFinish = Panel("DogFinish", d, dog.FInishedTUtorial);
            // Panels given null, such as this one, speed-up and restart-no-pause, only hide
            // themselves on OK.
            dog.driveInSlowSpeedNoti = Panel("DogDriveSlow", d, null);
            dog.finalRestartDogNoti = Panel("DogFinalRestart", d, reset);
            dog.notificationSpeedIncrease = Panel("DogSpeedUp", d, null);
            dog.gameRestartNotification = Panel("DogRestart", d, reset);
            dog.gameRestartNotificationWithoutPause = Panel("DogRestartNoPause", d, null);
            dog.dogClosingInNotification = Panel("DogClosingIn", d, reset);
            dog.finalStepNotificationAvoid = Panel("DogAvoid", d, reset);
            // The arrow is a plain object with no OK button, shown and hidden by DogTutsUI alone.
            dog.dogArrowStep2 = Ui("DogArrowStep2", d, false);
            dog.dogSlowHighSpeedNoti = Panel("DogKeepSpeed", d, null);

            h.heliTuts = Ui("HeliTutorial", c, false);
            HeliTutsUI heli = Add<HeliTutsUI>(h.heliTuts);
            Transform t = h.heliTuts.transform;
            // The helicopter panels reset through ResetTimeScalewithoutArrow, unlike the dog's
            // shared reset.
            Action heliReset = () => heli.ResetTimeScalewithoutArrow();
            heli.ArrowPointingGrayArea = Ui("HeliArrowGray", t, false);
            heli.FinishTutorials = Panel("HeliFinish", t, heli.FInishedTUtorial);
            heli.WRONGTHROWNOTIF = Panel("HeliWrongThrow", t, heliReset);
            heli.WrongTHrowArrowPointingToSLIDER = Ui("HeliWrongArrowSlider", t, false);
            heli.WrongTHrowArrowPointingToTB = Ui("HeliWrongArrowButton", t, false);
            heli.step1UI = Panel("HeliStep1Panel", t, heliReset);
            // This object is created active inside step 1's panel, so it shows whenever that panel
            // is shown.
            heli.step1UINotOnSameLane = Ui("HeliStep1OffLane", heli.step1UI.transform);
            heli.step1StayOnSameLane = Ui("HeliStep1StayOnLane", t, false);
            // Steps 2 to 4 and their variants are plain inactive objects with no OK buttons;
            // HeliTutsUI controls them.
            heli.step2UI = Ui("HeliStep2Panel", t, false);
            heli.step2aBlackUI = Ui("HeliStep2aBlack", t, false);
            heli.step2aUI = Ui("HeliStep2a", t, false);
            heli.step2bUIProperThrow = Ui("HeliStep2bProperThrow", t, false);
            heli.step3UI = Ui("HeliStep3Panel", t, false);
            heli.step3aUI = Ui("HeliStep3a", t, false);
            heli.step3ArrowPointerTB = Ui("HeliStep3Arrow", t, false);
            heli.STayOnLaneStep3 = Ui("HeliStep3StayOnLane", t, false);
            heli.ShowGoToNewLane = Ui("HeliStep3GoToLane", t, false);
            heli.step4UI = Ui("HeliStep4Panel", t, false);
            // These three holders are active children of the gameplay panel, not the tutorial
            // root, and are stored as Transforms.
            heli.step2UIParentOfButton = Ui("HeliStep2ButtonHolder", hud).transform;
            heli.step3UIParentOfButton = Ui("HeliStep3ButtonHolder", hud).transform;
            heli.step4UIParentOfButton = Ui("HeliStep4ButtonHolder", hud).transform;

            h.reverseTuts = Ui("ReverseTutorial", c, false);
            ReverseTutsUI rev = Add<ReverseTutsUI>(h.reverseTuts);
            Transform r = h.reverseTuts.transform;
            Action revReset = () => rev.ResetTimeScale();
            // The reverse-control panels share revReset. The finish panel instead calls
            // FInishedTUtorial.
            rev.step1 = Panel("ReverseStep1", r, revReset);
            // Inside step 1's panel (ReverseControlTutorials shows step1 again before it); its OK closes both.
            rev.step1Finish = Panel("ReverseStep1Done", rev.step1.transform, () => { rev.step1.SetActive(false); revReset(); });
            // The restart panel resets the time scale; the no-pause variant only hides.
            rev.step1Restart = Panel("ReverseRestart", r, revReset);
            rev.UsualRestart = Panel("ReverseRestartNoPause", r, null);
            rev.step3UI = Panel("ReverseStep3", r, revReset);
            rev.step4UI = Panel("ReverseStep4", r, revReset);
            rev.step5UI = Panel("ReverseStep5", r, revReset);
            rev.FinishTutsUI = Panel("ReverseFinish", r, rev.FInishedTUtorial);

            // The lane-clear tutorial follows the same pattern: OK panels call laneReset, the
            // finish panel calls FInishedTUtorial, and the notices are plain inactive objects.
            h.laneClearTuts = Ui("LaneClearTutorial", c, false);
            OneLaneClearTuts lane = Add<OneLaneClearTuts>(h.laneClearTuts);
            Transform l = h.laneClearTuts.transform;
            Action laneReset = () => lane.ResetTimeScale();
            lane.step1 = Panel("LaneStep1", l, laneReset);
            lane.step1NearMissOccured = Panel("LaneNearMiss", l, laneReset);
            lane.clickTransofmrerButton = Ui("LaneClickButton", l, false);
            lane.step2 = Panel("LaneStep2", l, laneReset);
            lane.keepGoingObj = Ui("LaneKeepGoing", l, false);
            lane.finishTutorials = Panel("LaneFinish", l, lane.FInishedTUtorial);
            lane.slowSpeedNoti = Ui("LaneSlowSpeed", l, false);
            lane.doNearMissNoti = Ui("LaneDoNearMiss", l, false);
            lane.showRestartNoti = Ui("LaneRestart", l, false);
        }

        // ---------------------------------------------------------------- UI helpers
        static GameObject Ui(string name, Transform parent, bool active = true)
        {
            // Creates a named GameObject that every other helper builds on.
            GameObject go = new GameObject(name);
            // Adding a RectTransform replaces the default Transform, so each object is laid out as
            // UI.
            Add<RectTransform>(go);
            // worldPositionStays false keeps the new object's local values under its parent. A
            // null parent leaves the object at the scene root.
            if (parent != null) go.transform.SetParent(parent, false);
            // The object is deactivated only after parenting, so even an inactive object sits in
            // the right place in the hierarchy.
            if (!active) go.SetActive(false);
            return go;
        }

        static TextMeshProUGUI Tmp(string name, Transform parent, string text = "")
        {
            // The text defaults to an empty string unless the caller passes one, as NearMiss does
            // with "0".
            TextMeshProUGUI tmp = Add<TextMeshProUGUI>(Ui(name, parent));
            tmp.text = text;
            return tmp;
        }

        /// <summary>
        /// Creates a named UI object with an Image.
        /// </summary>
        static Image Img(string name, Transform parent) { return Add<Image>(Ui(name, parent)); }

        /// <summary>
        /// Creates a named UI object with a Slider.
        /// </summary>
        static Slider Sld(string name, Transform parent) { return Add<Slider>(Ui(name, parent)); }

        static Button Btn(string name, Transform parent, Action onClick)
        {
            // The Image gives the button a graphic on the same object.
            Button b = Add<Button>(Ui(name, parent));
            Add<Image>(b.gameObject);
            // The action is wrapped in a lambda and read when clicked. With null, the button has
            // no listener until someone adds one.
            if (onClick != null) b.onClick.AddListener(() => onClick());
            return b;
        }

        /// <summary>An inactive hint panel "&lt;name&gt;Panel" whose "&lt;name&gt;Ok" button hides it, then calls onOk.</summary>
        static GameObject Panel(string name, Transform parent, Action onOk)
        {
            // For the name "DogStep1", this creates an inactive "DogStep1Panel" holding a
            // "DogStep1Ok" button.
            GameObject panel = Ui(name + "Panel", parent, false);
            // The OK button hides the panel before it calls onOk. With a null onOk, it only hides
            // the panel.
            Btn(name + "Ok", panel.transform, () => { panel.SetActive(false); onOk?.Invoke(); });
            return panel;
        }

        static GameObject HeliSliderGo(string name, Transform parent)
        {
            // The HeliSlider is pointed at the Slider on its own object, and then the object is
            // deactivated.
            Slider s = Sld(name, parent);
            Add<HeliSlider>(s.gameObject).mySlider = s;
            s.gameObject.SetActive(false);
            return s.gameObject;
        }

        static void Entry(EventTrigger trigger, EventTriggerType id, Action call)
        {
            // One entry per event type. Entry is called once for PointerDown and once for
            // PointerUp on the same trigger.
            EventTrigger.Entry e = new EventTrigger.Entry { eventID = id };
            // The event data is ignored, and only the given action runs.
            e.callback.AddListener(data => call());
            trigger.triggers.Add(e);
        }
    }
}
