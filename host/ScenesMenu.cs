// Builds build index 1 (main menu and level map, with the objects that persist) and the additive store scene, in code,
// from the game's real classes, with their buttons and toggles wired as the scenes would.
using System;
using System.IO;
using Nordatia;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds the menu scene and the store scene from code. Register hooks Build and BuildStore to
    /// their indices, and Build runs on every load of the menu, adding the persistent roots only
    /// when they are missing. Most buttons look up their singletons when clicked rather than when
    /// built.
    /// </summary>
    public static class ScenesMenu
    {
        /// <summary>
        /// The build indices these scenes are registered under with HostLoop.
        /// </summary>
        public const int BuildIndex = 1, StoreIndex = 3;
        public const string Name = "main_menu";
        /// <summary>The store scene LoadSceneAsyncHold adds; the code names it only in the inspector (AsyncLoadStoreUI).</summary>
        public const string StoreName = "StoreUI";
        /// <summary>Where a level's map button sits: one button a level data file, up the map.</summary>
        public const float ButtonSpacing = 10f;

        public static void Register()
        {
            // The scene-loaded handler is attached once here and removes itself after the first
            // menu load it applies to.
            HostLoop.RegisterScene(BuildIndex, Name, Build);
            HostLoop.RegisterScene(StoreIndex, StoreName, BuildStore);
            SceneManager.sceneLoaded += AwayHours;
        }

        /// <summary>The levels the game ships: Resources/Data/Level_1..N.json.</summary>
        public static int LevelCount()
        {
            // Counts consecutive files from Level_1 and stops at the first one missing: with
            // Level_1 to Level_3 and Level_5 on disk, the count is 3.
            int n = 0;
            while (File.Exists(Path.Combine(HostLoop.ResourcesFolder, "Data", "Level_" + (n + 1) + ".json"))) n++;
            return n;
        }

        // Host start options: the player's situation when the host starts, not game input.
        // NORDATIA_AWAY_HOURS=H  the player comes back H hours after the last run (the daily reward clock moves on);
        // NORDATIA_COINS=N       the wallet holds N coins (a tester's wallet, e.g. enough for a skip);
        // NORDATIA_WON=N         levels 1..N are won with 3 stars and level N+1 is the next (a tester's progress).
        // NORDATIA_OUT_BY_DOG=1  the remote-config switch "a dog crash ends the level", stored as a fetch would store it.
        static bool started;

        /// <summary>
        /// Each option is read from the environment and applied only when it parses as a number; a
        /// missing or non-numeric variable is skipped.
        /// </summary>
        static void StartOptions()
        {
            // One save object carries both changes, and each change is saved right after it is
            // made, so the coins save also holds the won levels.
            SaveData save = SaveDataController.GetSaveData();
            if (int.TryParse(Environment.GetEnvironmentVariable("NORDATIA_WON"), out int won))
            {
                MarkWon(save, won, 3);
                SaveDataController.SaveData(save);
                Console.WriteLine("(host: levels 1.." + won + " won)");
            }
            if (int.TryParse(Environment.GetEnvironmentVariable("NORDATIA_COINS"), out int coins))
            {
                save.totalCoins = coins;
                SaveDataController.SaveData(save);
                Console.WriteLine("(host: wallet set to " + coins + " coins)");
            }
            if (int.TryParse(Environment.GetEnvironmentVariable("NORDATIA_OUT_BY_DOG"), out int outByDog))
            {
                // Goes through the pref store rather than the save object.
                SaveDataController.SetPlayerPrefValue(PlayerPrefStorage.is_out_by_dog, outByDog);
                Console.WriteLine("(host: remote config " + PlayerPrefStorage.is_out_by_dog + " = " + outByDog + ")");
            }
        }

        /// <summary>A tester's progress: levels 1..levels won with the given stars, the next one open and selected.</summary>
        public static void MarkWon(SaveData save, int levels, int stars)
        {
            // Runs one past the count. For 2 won levels, levels 1 and 2 become won with the stars
            // given, and level 3 is opened with 0 stars and selected. For 0, only level 1 is
            // opened and selected.
            for (int n = 1; n <= levels + 1; n++)
            {
                // Starts from the stored record, so fields not set here keep their values.
                LevelSavedProperties level = SaveDataController.GetGivenLevelData(n);
                level.isLevelLocked = false;
                level.isLevelWon = n <= levels;
                level.StarsEarned = n <= levels ? stars : 0;
                // Nothing is saved here; the caller saves.
                save.SetLevelProperties(n, level);
            }
            save.selectedLevel = levels + 1;
        }

        static void AwayHours(Scene scene, LoadSceneMode mode)
        {
            // Any other scene, or a variable that is missing or not a number, leaves the handler
            // attached for the next load.
            if (scene.buildIndex != BuildIndex || !double.TryParse(Environment.GetEnvironmentVariable("NORDATIA_AWAY_HOURS"), out double hours)) return;
            SceneManager.sceneLoaded -= AwayHours;
            DailyRewardAdaptor drs = DailyRewardAdaptor.dailyRewardAdaptor;
            // Moves the last login back, so 30 hours puts it 30 hours earlier than stored, and
            // UpdateDRS receives the changed record.
            drs.DRS.userLastLogin = drs.DRS.userLastLogin.AddHours(-hours);
            drs.UpdateDRS(drs.DRS);
            Console.WriteLine("(host: " + hours + " hours since the last run)");
        }

        /// <summary>Build index 1: the persistent roots (once), then the menu and map (on every load).</summary>
        public static void Build()
        {
            // The start options are applied on the first build only, since Build runs again on
            // every load of the menu. The rest builds in order, with the menu first, because the
            // later parts hang their panels and buttons on its root.
            if (!started) { started = true; StartOptions(); }
            Persistent();
            Menu menu = BuildMenu();
            BuildDaily(menu);
            BuildMap(menu);
            BuildSettings(menu);
            BuildDebug(menu);
        }

        // ---------------------------------------------------------------- objects that persist
        /// <summary>
        /// The DontDestroyOnLoad singletons, each built only while its static is empty (copies would destroy
        /// themselves), SaveDataController first since the others read the save in Awake/OnEnable.
        /// </summary>
        public static void Persistent()
        {
            // Each singleton gets its own root object with no parent.
            if (SaveDataController.saveDataCOntroller == null) Add<SaveDataController>(Go("SaveDataController"));
            if (TotalGameTime.totalGameTime == null) Add<TotalGameTime>(Go("TotalGameTime"));
            if (RenderImageSelected.renderImageSelected == null) Add<RenderImageSelected>(Go("RenderImageSelected"));
            if (SkipLevelManager.skipLevelManager == null) Add<SkipLevelManager>(Go("SkipLevelManager"));
            if (PersistentUI.persistentUI == null) BuildPersistentUI();
        }

        static void BuildPersistentUI()
        {
            // A root object with no parent that holds its Canvas and the PersistentUI component.
            // The ads component sits on a separate root.
            GameObject root = Ui("PersistentUI", null);
            Transform r = root.transform;
            Add<Canvas>(root);
            // PersistentUI, the toast, the services and the ads updater all sit on this root, so
            // they share its lifetime.
            PersistentUI ui = Add<PersistentUI>(root);
            ui.PersistentUIAniamtor = Add<Animator>(root);
            ToastMessageScript toast = Add<ToastMessageScript>(root);
            PlayServicesManager services = Add<PlayServicesManager>(root);
            AdsUIUpdator adsUi = Add<AdsUIUpdator>(root);
            GameObject adsGo = Go("AdsMonentization");
            AdsMonentization ads = Add<AdsMonentization>(adsGo);
            // Buttons reach the live singletons at click time (a reloaded scene's copies are gone by then).
            Func<AdsMonentization> live = () => AdsMonentization.adsMonetization;

            // The free box: three coin and three bone offers, each an ad (GiveReward indexes 0..2).
            GameObject box = ui.freeBox = Ui("FreeBoxPanel", r, false);
            // Row i is offer i. The first column is the first-time reward and the second the
            // repeat reward, so coin offer 0 gives 1500 then 1000, and bone offer 2 gives 5 then
            // 2.
            int[,] coinOffers = { { 1500, 1000 }, { 1000, 500 }, { 2000, 1000 } }, boneOffers = { { 3, 1 }, { 2, 1 }, { 5, 2 } };
            ui.myCoinsRewardCG = Add<CanvasGroup>(Ui("CoinsGroup", box.transform));
            ui.myCoinsRewardLimitTxt = Tmp("CoinsLimit", ui.myCoinsRewardCG.transform);
            ui.myBonesRewardCG = Add<CanvasGroup>(Ui("BonesGroup", box.transform));
            ui.myBonesRewardLimitTxt = Tmp("BonesLimit", ui.myBonesRewardCG.transform);
            for (int i = 0; i < 3; i++)
            {
                // Copied on each pass, because a lambda that captures the for variable would see
                // its final value, 3.
                int k = i;
                // Each offer's button calls the live ads instance with its own index.
                ads.coinsRewardHolderButtons.Add(Offer("CoinsReward" + i, ui.myCoinsRewardCG.transform, coinOffers[i, 0], coinOffers[i, 1], () => live().FreeBox_Coins_Reward(k)));
                ads.bonesRewardHolderButtons.Add(Offer("BonesReward" + i, ui.myBonesRewardCG.transform, boneOffers[i, 0], boneOffers[i, 1], () => live().FreeBox_Bone_Reward(k)));
            }
            ui.freeBox_coins_txt = Tmp("FreeBoxCoins", box.transform);
            ui.freebox_bones_txt = Tmp("FreeBoxBones", box.transform);
            ui.big_bonus_in_txt = Tmp("BigBonusIn", box.transform);
            // The open/close are animations here; the listeners do what the clips would show.
            Btn("CloseFreeBox", box.transform, () => { ui.ExitFreeBox(); box.SetActive(false); });

            // Sign-in and its reward, tips.
            ui.freeBoxTips = Ui("FreeBoxTips", r);
            // The sign-in button looks up the PlayServicesManager singleton when clicked.
            ui.login_rewardButton = Btn("LoginReward", r, () => PlayServicesManager.playServicesMangaer.SignIn()).gameObject;
            ui.login_loadingBarSign = Ui("LoginLoading", r, false);
            // Panel gives an inactive panel with an Ok button that hides it.
            ui.loging_signInFailed = Panel("SignInFailed", r);
            ui.loging_sign_txt = Tmp("SignInText", r);
            ui.login_firstTime = Ui("LoginFirstTime", r, false);
            ui.login_OverRideWarning = Ui("LoginOverride", r, false);
            ui.loging_logoutNotificication = Ui("LogoutNote", r, false);

            // The map's instant-bones ad, with the bone count AdsUIUpdator refreshes after it.
            ui.mapOverInstaBones = Btn("MapInstaBones", r, () => live().MapOverInstaBones()).gameObject;
            // Both counters are children of the instant-bones button.
            adsUi.coinsTM = Tmp("InstaCoins", ui.mapOverInstaBones.transform);
            adsUi.bonesTM = Tmp("InstaBones", ui.mapOverInstaBones.transform);
            ui.plusOneBone = Ui("PlusOneBone", r, false);
            // The one-bone notice is built hidden and given a disable time of 2.
            Add<SelfDisableObject>(ui.plusOneBone).disableAfterX = 2f;

            // The daily reward doubler: its ad button is pointed at the day just claimed (BuildDaily).
            ui.DRS_dobuler_holder = Ui("DrsDoublerPanel", r, false);
            // Built with no listener; BuildDaily binds it each time a day is claimed.
            Btn("DoubleReward", ui.DRS_dobuler_holder.transform, null);
            Btn("CloseDoubler", ui.DRS_dobuler_holder.transform, () => ui.ExitDrasDoubler());

            // Skip panels.
            GameObject confirm = ui.skipBoxCOnfirmation = Ui("SkipConfirmPanel", r, false);
            ui.skipboxTxtOfCoins = Tmp("SkipCost", confirm.transform);
            // Yes skips through the persistent SkipLevelManager and then hides the confirmation;
            // No only hides it.
            Btn("SkipYes", confirm.transform, () => { SkipLevelManager.skipLevelManager.SkipTheLevel(); confirm.SetActive(false); });
            Btn("SkipNo", confirm.transform, () => confirm.SetActive(false));
            ui.skipBoxNotENoughCoins = Panel("SkipNoCoins", r);
            ui.skipboxTxtOfCoinsNotEnough = Tmp("SkipNoCoinsText", ui.skipBoxNotENoughCoins.transform);
            ui.levelAlreadySkipped = Panel("LevelSkipped", r);
            ui.levelIsTraining = Panel("LevelTraining", r);
            ui.noRewardedVideoAdLodedObj = Panel("NoAdLoaded", r);
            ui.newHighBonusesNotification = Ui("NewBonuses", r, false);
            ui.splashScreenObj = Ui("Splash", r, false);
            ui.share_afterTraning = Ui("ShareAfterTraining", r, false);
            ui.share_helpUs = Ui("ShareHelpUs", r, false);
            ui.show_ReduceDiff = Panel("ReduceDiff", r);
            // The reduce-difficulty ad button sits on the panel that its Ok button hides.
            Btn("ReduceDiffAd", ui.show_ReduceDiff.transform, () => live().ReduceDiffAd());
            ui.newUpdateAvalObj = Ui("NewUpdate", r, false);

            // Low-bones notices (AdsMonentization's, kept here so they persist).
            GameObject lowMap = ads.lowMsgBoneOverMap = Ui("LowBonesMapPanel", r, false);
            // Both look up the ads instance at click time, as the free box buttons do.
            Btn("LowBonesAd", lowMap.transform, () => live().LowBonesAds());
            Btn("LowBonesClose", lowMap.transform, () => live().CloseLogMsgMap());
            // The toggle's value is passed on as the don't-show choice.
            ads.myLowBOnesToggle = Tgl("LowBonesDontShow", lowMap.transform, on => live().ToggleLowMsg(on));
            ads.lowBonesGameObj = Ui("LowBonesPanel", r, false);
            Btn("LowBonesGameClose", ads.lowBonesGameObj.transform, () => live().CloseLowMsg());

            // The toast is a hidden panel holding a uGUI Text.
            toast.toastPanel = Ui("ToastPanel", r, false);
            toast.toastText = Txt("ToastText", toast.toastPanel.transform);
        }

        /// <summary>
        /// One free-box offer: a button with a TextMeshPro child named after it plus "Text", and
        /// the two reward amounts.
        /// </summary>
        static AdsMonentization.RewardHolderButtons Offer(string name, Transform parent, int first, int second, Action onClick)
        {
            Button b = Btn(name, parent, onClick);
            return new AdsMonentization.RewardHolderButtons
            {
                first_time_reward = first, second_time_Reward = second, myButton = b, rewardButton = Tmp(name + "Text", b.transform)
            };
        }

        // ---------------------------------------------------------------- the menu
        sealed class Menu
        {
            /// <summary>
            /// The menu canvas, parent of the menu's panels and buttons.
            /// </summary>
            public Transform root;
            /// <summary>
            /// Shared by the main menu handler and the settings button.
            /// </summary>
            public Animator animator;
        }

        static Menu BuildMenu()
        {
            GameObject root = Ui("Menu", null);
            Transform r = root.transform;
            Add<Canvas>(root);
            // The Animator is created together with the menu, so the handler and the settings
            // button use the same one.
            Menu menu = new Menu { root = r, animator = Add<Animator>(root) };
            AnimationHandlerMainMenu handler = Add<AnimationHandlerMainMenu>(root);
            handler.myAnimator = menu.animator;
            // The settings state's behaviour: entering it sets "enter" on the menu animator.
            HostLoop.AddStateBehaviour(menu.animator, "settings", ScriptableObject.CreateInstance<OpenSettingsSM>());
            UIHandler header = Add<UIHandler>(root);
            header.coinsText = Tmp("Coins", r);
            header.bonesText = Tmp("Bones", r);
            handler.skipSuccessPanel = Panel("SkipSuccess", r);
            GameObject exit = header.ExitPopUp = Ui("ExitPopUpPanel", r, false);
            // Yes quits the application; No hides the popup.
            Btn("ExitYes", exit.transform, () => Application.Quit());
            Btn("ExitNo", exit.transform, () => exit.SetActive(false));

            // Opens through PersistentUI and then shows the box, the same pair of calls that
            // CloseFreeBox makes in reverse.
            Btn("FreeBox", r, () => { PersistentUI.persistentUI.OpenFreeBox(); PersistentUI.persistentUI.freeBox.SetActive(true); });
            Btn("Skip", r, () => SkipLevelManager.skipLevelManager.ShowConfirmation());

            // The camera is added to the same object as MapScroll.
            Add<MapScroll>(Go("MapCamera")).gameObject.AddComponent<Camera>();
            GameObject music = Go("MenuMusic");
            Add<AudioSource>(music);
            MainmenuMusic mm = Add<MainmenuMusic>(music);
            // Bare snapshots carrying only a name.
            mm.normalSnap = new AudioMixerSnapshot { name = "Normal" };
            mm.dialogsSnap = new AudioMixerSnapshot { name = "Dialogs" };
            Add<ScrollRecPositioner>(Go("ScrollPositioner"));
            // Adds the store scene on top of the menu (LoadSceneAsyncHold.Awake).
            Add<LoadSceneAsyncHold>(Go("StoreLoader")).sceneName = StoreName;
            return menu;
        }

        // ---------------------------------------------------------------- daily rewards
        static void BuildDaily(Menu menu)
        {
            // The adaptor reads DRS_name in Awake: the deferred build sets it first.
            DailyRewardAdaptor drs = Add<DailyRewardAdaptor>(Go("DailyReward"));
            drs.DRS_name = "/DRS.dat";
            // The adaptor is put in its Hours state before its panel is built.
            drs.myDrsState = DRS_State.Hours;
            GameObject panel = drs.DRSOBj = Ui("DailyPanel", drs.transform, false);
            // One button per Days value, named from the value plus one, so value 0 becomes Day1
            // with its text Day1Text.
            foreach (Days day in Enum.GetValues(typeof(Days)))
            {
                string name = "Day" + ((int)day + 1);
                Button b = Btn(name, panel.transform, null);
                RewardListenr listener = Add<RewardListenr>(b.gameObject);
                listener.thisDay = day;
                listener.myButton = b;
                listener.myText = Tmp(name + "Text", b.transform);
                // Grey and white are the listener's two colours.
                listener.myColor = new Color(0.5f, 0.5f, 0.5f);
                listener.whiteColor = Color.white;
                b.onClick.AddListener(() =>
                {
                    listener.GetReward();
                    // The persistent doubler's ad doubles the day just claimed, then the offer closes.
                    Button d = Find(PersistentUI.persistentUI.DRS_dobuler_holder.transform, "DoubleReward");
                    // Listeners are cleared first, so the doubler always acts on the last day
                    // claimed, and a second claim replaces the first.
                    d.onClick.RemoveAllListeners();
                    d.onClick.AddListener(() => { listener.RunDRSAD(); PersistentUI.persistentUI.ExitDrasDoubler(); });
                });
            }
            Btn("CloseDaily", panel.transform, () => panel.SetActive(false));
            Btn("Daily", menu.root, () => panel.SetActive(true));
        }

        /// <summary>
        /// Returns the first button in the hierarchy with exactly that name, inactive ones
        /// included, or null when there is none.
        /// </summary>
        static Button Find(Transform parent, string name)
        {
            foreach (Button b in parent.GetComponentsInChildren<Button>(true))
                if (b.name == name) return b;
            return null;
        }

        // ---------------------------------------------------------------- the map
        static void BuildMap(Menu menu)
        {
            GameObject map = Go("Map");
            // The story is built before the buttons, since every level button is handed it.
            int count = LevelCount();
            TypeWritingEffect story = BuildStory(menu);
            for (int n = 1; n <= count; n++) LevelButton(n, map.transform, story);

            // The package render of the selected level, opened from the home button.
            GameObject home = Ui("HomeButton", menu.root);
            // Package shows this popup and hides the home button.
            GameObject popup = Ui("RenderPopupPanel", menu.root, false);
            Btn("Package", home.transform, () => { popup.SetActive(true); home.SetActive(false); });
            RenderInOut inOut = Add<RenderInOut>(popup);
            inOut.myAnimator = Add<Animator>(popup);
            inOut.homeButton = home;
            inOut.thisGameObj = popup;
            RenderImageChanger changer = Add<RenderImageChanger>(popup);
            changer.renderImage = Img("RenderImage", popup.transform);
            // selectedLevel may be N+1 after the last level is won.
            changer.allRenderImages = new System.Collections.Generic.List<Sprite>();
            // One render per level plus one: 10 levels give render_1 to render_11.
            for (int n = 1; n <= count + 1; n++) changer.allRenderImages.Add(new Sprite { name = "render_" + n });
            // ExitRender runs before the popup is hidden.
            Btn("RenderClose", popup.transform, () => { inOut.ExitRender(); popup.SetActive(false); });
        }

        /// <summary>
        /// The story pages (TypeWritingEffect over Resources "Story/Sheet1"), opened by a level button while the settings
        /// "Story" toggle is on (LevelStarsSetter.OpenLevel): Next types the next page, Skip shows the page at once, and
        /// Play, shown after the last page, loads the level. The code names this panel nowhere; this is where it fits.
        /// </summary>
        static TypeWritingEffect BuildStory(Menu menu)
        {
            // Hidden until a level button opens it.
            GameObject panel = Ui("StoryPanel", menu.root, false);
            TypeWritingEffect story = Add<TypeWritingEffect>(panel);
            story.myStory = Resources.Load<Sheet1>("Story/Sheet1");
            story.txtComponenet = Tmp("StoryText", panel.transform);
            story.myAudioSOurce = Add<AudioSource>(panel);
            // A mono clip of 44100 samples at 44100 Hz, one second long, so the typing source has
            // a clip assigned.
            story.myAudioSOurce.clip = AudioClip.Create("typing", 44100, 1, 44100, false);
            // Next, Skip and Play call the effect's own methods directly.
            story.nextButton = Btn("StoryNext", panel.transform, story.StartNextPara).gameObject;
            Btn("StorySkip", panel.transform, story.doCancelEverything);
            story.PlayButton = Btn("StoryPlay", panel.transform, story.PlayLevel).gameObject;
            return story;
        }

        static void LevelButton(int n, Transform map, TypeWritingEffect story)
        {
            GameObject go = Ui("Level_" + n, map);
            // Level n sits ButtonSpacing × (n - 1) up the map: level 1 at 0, level 8 at 70.
            go.transform.localPosition = new Vector3(0, ButtonSpacing * (n - 1), 0);
            // Adds an Image and a Button to the level object itself.
            Button button = Btn(go);
            Animator animator = Add<Animator>(go);
            ButtonBehaviour bb = Add<ButtonBehaviour>(go);
            bb.thisLevel = n;
            bb.myAnimator = animator;

            LevelStarsSetter setter = Add<LevelStarsSetter>(go);
            setter.LevelNumber = n;
            setter.story = story;
            setter.enableStar = new Sprite { name = "star_on" };
            setter.disableStar = new Sprite { name = "star_off" };
            setter.CUrrentBtn = button;
            setter.Star_1 = Img("Star1", go.transform);
            setter.Star_2 = Img("Star2", go.transform);
            setter.Star_3 = Img("Star3", go.transform);
            setter.LockedImage = Img("Lock", go.transform);
            // Win and retry counts, each in a box that Start hides on a locked level.
            setter.SuccessCounter = Txt("L" + n + "Wins", Ui("WinsBox", go.transform).transform);
            // Each count sits in a box of its own, so the box can be hidden as a whole.
            setter.FailCounter = Txt("L" + n + "Retries", Ui("RetriesBox", go.transform).transform);
            // Only level 8 gets the star gate; every other level leaves these fields unset.
            if (n == 8)
            {
                // The star gate of level 8.
                setter.Locked = Panel("NeedStars", go.transform);
                setter.starsReqText = Txt("NeedStarsText", setter.Locked.transform);
            }

            StarsSystemOnMap stars = Add<StarsSystemOnMap>(go);
            stars.btnBehaviour = bb;
            // The star art (0..3 stars) is a label here.
            GameObject[] shown = new GameObject[4];
            // Four hidden labels, one for each count from 0 to 3, all named L<n>Stars and each
            // with its own text.
            for (int k = 0; k < 4; k++)
            {
                shown[k] = Ui("Stars" + k, go.transform, false);
                Txt("L" + n + "Stars", shown[k].transform).text = k + " of 3 stars";
            }
            stars.Stars_0 = shown[0]; stars.Stars_1 = shown[1]; stars.stars_2 = shown[2]; stars.stars_3 = shown[3];
            // One Animator serves all three animation fields.
            stars.stars_anim = stars.stars_2_anim = stars.stars_3_anim = Add<Animator>(Ui("StarsAnim", go.transform));

            GameObject sprite = Go("Sprite", go.transform);
            // The event trigger and the features component live on a child named Sprite and share
            // the button's Animator and ButtonBehaviour.
            Add<EventTrigger>(sprite);
            LevelButton_Features features = Add<LevelButton_Features>(sprite);
            features.myAniamtor = animator;
            features.myButtonBehaviour = bb;

            // UnityEvent listeners run in the order they were added, so the ad call comes before
            // OpenLevel.
            button.onClick.AddListener(() => AdsMonentization.adsMonetization.RunInstrialOrSKippableOnMap());
            button.onClick.AddListener(setter.OpenLevel);
        }

        // ---------------------------------------------------------------- settings
        static void BuildSettings(Menu menu)
        {
            // Hidden until the Settings button shows it.
            GameObject panel = Ui("SettingsPanel", menu.root, false);
            Transform p = panel.transform;
            // Shows the panel and sets the "settings" trigger on the shared menu animator.
            Btn("Settings", menu.root, () => { panel.SetActive(true); menu.animator.SetTrigger("settings"); });

            SoundOnOffUI sound = Add<SoundOnOffUI>(panel);
            // Declared before either button is built, so each click handler can reach the other
            // button.
            GameObject on = null, off = null;
            // SoundOn turns sound off and swaps to SoundOff; SoundOff does the opposite.
            on = sound.sound_on = Btn("SoundOn", p, () => { MainmenuMusic.mainmenuMusic.SetSound(false); on.SetActive(false); off.SetActive(true); }).gameObject;
            off = sound.sound_off = Btn("SoundOff", p, () => { MainmenuMusic.mainmenuMusic.SetSound(true); off.SetActive(false); on.SetActive(true); }).gameObject;

            ToggleOfDayNight dayNight = Add<ToggleOfDayNight>(panel);
            // The parameter is called on2 because on is already a local here.
            dayNight.myDayNightToggle = Tgl("DayNight", p, on2 => dayNight.ModeSetter(on2));
            dayNight.label = Txt("DayNightLabel", p);

            TrafficOnOff traffic = Add<TrafficOnOff>(panel);
            // Each toggle reports its bool to the TrafficOnOff method named.
            traffic.toggleOfTraffic = Tgl("Traffic", p, traffic.ChangeValue);
            traffic.streetLight = Tgl("StreetLight", p, traffic.ChangeStrseetLight);
            traffic.multiplePackages = Tgl("Packages", p, traffic.HaveMultiplePackages);
            traffic.showStory = Tgl("Story", p, traffic.ShowStory);
            Btn("CloseSettings", p, () => panel.SetActive(false));
        }

        // ---------------------------------------------------------------- debug panels
        static void BuildDebug(Menu menu)
        {
            // Hidden until the Debug button shows it.
            GameObject panel = Ui("DebugPanel", menu.root, false);
            Transform p = panel.transform;
            Btn("Debug", menu.root, () => panel.SetActive(true));

            // Test_CharSelection: the test rider (ChoosePlayer 0, 2, 4), speed variation, and the feature switches.
            Test_CharSelection chars = Add<Test_CharSelection>(panel);
            string[] riders = { "Boy", "BlackBoy", "Girl" };
            chars.myPlayers = new GameObject[3];
            chars.Players = new RawImage[3];
            for (int i = 0; i < 3; i++)
            {
                // Only the first test rider starts active.
                chars.myPlayers[i] = Ui("Test" + riders[i], p, i == 0);
                Txt("TestRider", chars.myPlayers[i].transform).text = riders[i];
                // One icon per rider, in the same order as the names.
                chars.Players[i] = Add<RawImage>(Ui(riders[i] + "Icon", p));
            }
            chars.currentPlayer = Add<RawImage>(Ui("CurrentPlayer", p));
            Btn("NextPlayer", p, chars.SetPlayer);
            chars.speedIn = Txt("SpeedValue", p);
            // Steps of 1 from 0 to 5, so a tap at 5 goes back to 0.
            chars.speedIcnrease = Sld("Speed", p, 0, 5, 1, chars.setSPeedVar);
            chars.played = Txt("Played", p);
            chars.won = Txt("Won", p);
            chars.lost = Txt("Lost", p);
            chars.disableStreet = Txt("StreetColliderText", p);
            // These toggles discard their value and call methods that take none.
            chars.myStreetLight = Tgl("StreetCollider", p, _ => chars.StreetLightOnOff());
            chars.dogSLider = Tgl("Dog", p, _ => chars.dogOn());
            chars.heliSlider = Tgl("Heli", p, _ => chars.helionOff());
            chars.reverseSlider = Tgl("Reverse", p, _ => chars.ReverseOnOff());

            // TestingScripts: the rider's minimum speed, with the slider's own value label.
            TestingScripts testing = Add<TestingScripts>(panel);
            testing.myTxt = Tmp("MinSpeedText", p);
            // Steps of 10 from 0 to 100, wrapping back to 0.
            Slider min = Sld("MinSpeed", p, 0, 100, 10, testing.SetSpeed);
            SliderTextSetter label = Add<SliderTextSetter>(min.gameObject);
            label.txt = Tmp("MinSpeedValue", min.transform);
            // Added after the slider's own listener, so SetSpeed runs before the label updates.
            min.onValueChanged.AddListener(label.SetSLider);

            // LoadAudioFromLink: a music track from the link typed in the field.
            LoadAudioFromLink audio = Add<LoadAudioFromLink>(panel);
            // The field is named Link, the name a type command must give to fill it.
            audio.getLinkText = Add<TMP_InputField>(Ui("Link", p));
            audio.statusTxt = Tmp("DownloadStatus", p);
            Btn("Download", p, audio.DOwnloadMusic);
            Btn("CloseDebug", p, () => panel.SetActive(false));
        }

        // ---------------------------------------------------------------- the store scene (additive)
        public static void BuildStore()
        {
            // The store manager and the camera each sit on their own root.
            StoreManager store = Add<StoreManager>(Go("StoreManager"));
            GameObject cam = Go("StoreCamera");
            Add<Camera>(cam);
            StoreCamera storeCamera = Add<StoreCamera>(cam);
            // Way points in FocusPlayerInStore order: main_boy, ktm_girl, black_bull.
            string[] bikes = { "Boy", "Zara", "Jimmy" };
            storeCamera.CamWayPoints = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                storeCamera.CamWayPoints[i] = Go(bikes[i] + "View").transform;
                // Way points 6 apart on x, at height 2 and z -5: (0,2,-5), (6,2,-5) and (12,2,-5).
                storeCamera.CamWayPoints[i].position = new Vector3(6 * i, 2, -5);
            }

            GameObject canvas = Ui("StoreCanvas", null);
            Add<Canvas>(canvas);
            GameObject panel = Ui("StorePanel", canvas.transform, false);
            Transform p = panel.transform;
            // The Store button sits on the canvas, outside the hidden panel it opens.
            Btn("Store", canvas.transform, () => panel.SetActive(true));
            store.coinsText = Tmp("StoreCoins", p);
            store.bonesText = Tmp("StoreBones", p);
            store.ktmPriceText = Tmp("KtmPrice", p);
            store.blackBullPriceText = Tmp("BlackBullPrice", p);
            store.messageText = Tmp("StoreMessage", p);
            for (int i = 0; i < 3; i++)
            {
                // Copied on each pass, so each Show button keeps its own index of 0, 1 or 2.
                int k = i;
                Btn("Show" + bikes[i], p, () => storeCamera.GoToNextBike(k));
            }
            Btn("BuyKtm", p, store.BuyKtm);
            Btn("BuyBlackBull", p, store.BuyBlackBull);
            // The discount buttons look up the ads singleton when clicked.
            Btn("KtmDiscountAd", p, () => AdsMonentization.adsMonetization.GiveKTMDiscount());
            Btn("BlackBullDiscountAd", p, () => AdsMonentization.adsMonetization.GiveBlackBullDiscount());

            // The character popup: colour variants and the choice ("ChoosePlayer" 0-5).
            GameObject popup = Ui("CharacterPopup", p);
            Transform c = popup.transform;
            StoreCHangerFroMpopup look = Add<StoreCHangerFroMpopup>(popup);
            // The black variants start disabled, so the brown, blue and red looks show first.
            look.mainBoyRenderBlac = Img("BoyBlack", c, false);
            look.mainBoyRenderBrown = Img("BoyBrown", c);
            look.blackBoyRenderBlack = Img("BlackBoyBlack", c, false);
            look.blackBoyRnederBlue = Img("BlackBoyBlue", c);
            look.girlBlack = Img("GirlBlack", c, false);
            look.gitlRed = Img("GirlRed", c);
            look.girlNoCLothsTex = Txt("GirlNoClothes", c);
            look.girlNoCLothsTex.text = "More outfits soon";
            // The girl's notice starts hidden with its text already set.
            look.girlNoCLothsTex.enabled = false;
            Btn("ChangeBoy", c, look.changeMainBoy);
            Btn("SelectBoy", c, look.selectBoy);
            Btn("ChangeBlackBoy", c, look.changeBlackBoy);
            Btn("SelectBlackBoy", c, look.selectBlackBoy);
            Btn("ChangeGirl", c, look.changeGirl);
            Btn("SelectGirl", c, look.selectGirl);
            // Closing hides the panel before the ads call.
            Btn("CloseStore", p, () => { panel.SetActive(false); AdsMonentization.adsMonetization.BackFromStoreAds(); });
        }

        // ---------------------------------------------------------------- helpers
        static GameObject Go(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            // Parented with worldPositionStays false, so the new object keeps its local zero
            // position under the parent. A null parent leaves it at the scene root.
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        static GameObject Ui(string name, Transform parent, bool active = true)
        {
            GameObject go = Go(name, parent);
            // Adding a RectTransform replaces the object's Transform, which turns it into a UI
            // object.
            Add<RectTransform>(go);
            // Deactivated before callers add components, so the Awake of those components runs
            // only when the object is first activated.
            if (!active) go.SetActive(false);
            return go;
        }

        static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

        static TextMeshProUGUI Tmp(string name, Transform parent) { return Add<TextMeshProUGUI>(Ui(name, parent)); }

        static Text Txt(string name, Transform parent) { return Add<Text>(Ui(name, parent)); }

        static Image Img(string name, Transform parent, bool enabled = true)
        {
            Image image = Add<Image>(Ui(name, parent));
            // False keeps the image component but leaves it hidden.
            image.enabled = enabled;
            return image;
        }

        static Button Btn(GameObject go)
        {
            // Every button carries an Image, added before the Button.
            Add<Image>(go);
            return Add<Button>(go);
        }

        static Button Btn(string name, Transform parent, Action onClick)
        {
            Button b = Btn(Ui(name, parent));
            // Wrapped so that the Action fits the UnityEvent. A null action leaves the button with
            // no listener, to be bound later.
            if (onClick != null) b.onClick.AddListener(() => onClick());
            return b;
        }

        static Toggle Tgl(string name, Transform parent, Action<bool> onChange)
        {
            Toggle t = Add<Toggle>(Ui(name, parent));
            // Wrapped the same way, passing the toggle's new value on.
            t.onValueChanged.AddListener(v => onChange(v));
            return t;
        }

        /// <summary>A slider; a tap on it moves the handle one step along (back to the start past the end).</summary>
        static Slider Sld(string name, Transform parent, float min, float max, float step, Action<float> onChange)
        {
            Slider s = Add<Slider>(Ui(name, parent));
            s.minValue = min;
            s.maxValue = max;
            s.onValueChanged.AddListener(v => onChange(v));
            EventTrigger.Entry tap = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
            // A tap adds the step and wraps to the minimum when the result would pass the maximum:
            // with 0 to 5 and a step of 1, 4 becomes 5 and 5 becomes 0.
            tap.callback.AddListener(_ => s.value = s.value + step > max ? min : s.value + step);
            Add<EventTrigger>(s.gameObject).triggers.Add(tap);
            return s;
        }

        /// <summary>An inactive panel "&lt;name&gt;Panel" with its "&lt;name&gt;Ok" button that hides it.</summary>
        static GameObject Panel(string name, Transform parent)
        {
            // The panel is named name plus "Panel" and starts inactive; its Ok button hides it
            // again.
            GameObject panel = Ui(name + "Panel", parent, false);
            Btn(name + "Ok", panel.transform, () => panel.SetActive(false));
            return panel;
        }
    }
}
