// Builds the gameplay scene "main_screen_level_1" and the prefabs it loads or pools, in code, from the game's real classes.
using System;
using System.Reflection;
using MovementEffects;
using Nordatia;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class ScenesPlay
    {
        /// <summary>Build index of the gameplay scene; the code loads it only by name.</summary>
        public const int BuildIndex = 2;
        /// <summary>
        /// Scene name the game loads, registered together with the build index so a load by either
        /// resolves to Build.
        /// </summary>
        public const string Name = "main_screen_level_1";
        // Physics layers as the code tests them.
        public const int CarLayer = 9, DogLayer = 20, OilLayer = 21, HazardLayer = 23, HeliLayer = 24, StaticLayer = 30;

        /// <summary>
        /// Must run before the scene or any of these Resources paths is requested. Each asset is
        /// registered as a factory delegate, not a built object, so nothing is constructed here.
        /// </summary>
        public static void Register()
        {
            HostLoop.RegisterScene(BuildIndex, Name, Build);
            // The three riders share BuildPlayer and differ only in path and bike; the bike
            // decides wheel behaviour and PlayerController.myBikeName.
            HostLoop.RegisterAsset(PlayerPrefStorage.pathToMainPlayer, () => BuildPlayer(PlayerPrefStorage.pathToMainPlayer, BikeName.mainBike));
            HostLoop.RegisterAsset(PlayerPrefStorage.pathToBlackPlayer, () => BuildPlayer(PlayerPrefStorage.pathToBlackPlayer, BikeName.bull));
            HostLoop.RegisterAsset(PlayerPrefStorage.pathToGirlPlayer, () => BuildPlayer(PlayerPrefStorage.pathToGirlPlayer, BikeName.ktmBike));
            HostLoop.RegisterAsset("Dog", Dog);
            HostLoop.RegisterAsset("BoneCube", Bone);
            HostLoop.RegisterAsset("Helicopter_parent", Helicopter);
            HostLoop.RegisterAsset("OneLaneManager", LaneMarkers);
            // One factory per PackageName value, under "Packages/new/" followed by the enum name;
            // a value added to the enum gets a path with no further change here.
            foreach (PackageController.PackageName p in Enum.GetValues(typeof(PackageController.PackageName)))
            {
                // The lambda keeps this per-iteration copy, so each registered factory builds its
                // own package.
                PackageController.PackageName name = p;
                HostLoop.RegisterAsset("Packages/new/" + p, () => Package(name));
            }
        }

        /// <summary>The scene, in the order the objects must wake.</summary>
        public static void Build()
        {
            // Started straight from a test or command, the level still finds what the menu leaves alive.
            ScenesMenu.Persistent();
            // Components added to an active object wake as they are added, so the Add calls below
            // run in exactly the order written.
            GameObject level = Go("Level");
            // The scene's debug override of the level; host start option NORDATIA_LEVEL=N sets it (a tester's build).
            Add<TestScript>(level).whichLevelToLoad = int.TryParse(Environment.GetEnvironmentVariable("NORDATIA_LEVEL"), out int forced) ? forced : -1;
            // Host start option NORDATIA_SEED=N: each level start draws the same random numbers (traffic, helicopter lanes).
            if (int.TryParse(Environment.GetEnvironmentVariable("NORDATIA_SEED"), out int seed)) UnityEngine.Random.InitState(seed);
            // LevelManager is added ahead of the counters, input and feature managers on the same
            // object, so it wakes first.
            LevelManager lm = Add<LevelManager>(level);
            Add<LevelStatsCounter>(level);
            Add<NearMissCalculator>(level);
            Add<StreetLightManager>(level);
            Add<GameInput>(level);
            Add<BikefeatureManager>(level);
            Add<FeatureWatch>(level);
            // The stars sound gets its own object; its AudioSource is added first so StarsSOund
            // can be handed it directly.
            AudioSource starsAudio = Add<AudioSource>(Go("StarsSound"));
            StarsSOund stars = Add<StarsSOund>(starsAudio.gameObject);
            stars.myAudioSource = starsAudio; stars.stars1Audio = Clip("stars");

            // The HUD is built against the LevelManager and returned, so the tutorial manager and
            // power-ups can be wired into it once they exist.
            Hud hud = BuildHud(lm);
            // The shadow rig is built first because BuildCamera writes the new cameras into the
            // rig's allCams.
            BuildCamera(BuildShadowRig());

            GameObject loader = Go("LevelDataLoader");
            Add<LevelDataLoader>(loader);
            // The three feature components are switched off right after being added; their Start
            // and Update wait until something enables them.
            Add<HelicopterFeature>(loader).enabled = false;
            Add<DogFeature>(loader).enabled = false;
            Add<ReverseControlFeature>(loader).enabled = false;

            GameObject traffic = Go("Traffic");
            TrafficRedefined tr = Add<TrafficRedefined>(traffic);
            // Five car pools; the slot order (truck, nano, bmw, girl, bus) is the order
            // TrafficRedefined indexes them in, and the last argument is how many models each pool
            // holds.
            tr.myCarPools = new SpawnPool[5];
            tr.myCarPools[0] = CarPool("blue_truck", CarName.blue_truck, 2);
            tr.myCarPools[1] = CarPool("nano_car", CarName.nano, 2);
            tr.myCarPools[2] = CarPool("bmw_car", CarName.bmw, 2);
            tr.myCarPools[3] = CarPool("driving_girl", CarName.DrivingGirl, 1);
            tr.myCarPools[4] = CarPool("bus", CarName.bus, 1);
            // Obstacles come from their own pool, separate from the car pools.
            tr.StaticObjects = StaticPool();

            TutorialManager tm = Add<TutorialManager>(Go("TutorialManager"));
            // Wired only after the TutorialManager exists, which is why this waits until after the
            // traffic.
            hud.WireTutorials(tm);
            Add<PackageActivator>(Go("PackageActivator"));
            RoadSPawnner roads = Add<RoadSPawnner>(Go("RoadSpawner"));
            // One environment pool per TrackName from 0 to 3, the enum value taken straight from
            // the loop index.
            roads.enviornmentPools = new SpawnPool[4];
            for (int i = 0; i < 4; i++) roads.enviornmentPools[i] = RoadPool((TrackName)i);

            GameObject powerUps = Go("PowerUps");
            OneLaneClear laneClear = Add<OneLaneClear>(powerUps);
            // The lane-clear effect starts inactive under PowerUps; its OneLaneClearEffect stays
            // asleep until the object is shown.
            laneClear.cleanLaneObj = Go("CleanLaneEffect", powerUps.transform, 0, false);
            Add<OneLaneClearEffect>(laneClear.cleanLaneObj);
            SHieldPowerUp shield = Add<SHieldPowerUp>(powerUps);
            hud.WirePowerUps(laneClear, shield);

            GameObject bolt = Go("LightningStrike");
            LightningStrike ls = Add<LightningStrike>(bolt);
            ls.lightning = Add<LineRenderer>(bolt);
            // The three glow objects start inactive under the bolt; LightningStrike gets them as
            // references to show later.
            ls.hitGLow = Go("HitGlow", bolt.transform, 0, false);
            ls.StartGlow = Go("StartGlow", bolt.transform, 0, false);
            ls.secondHit = Go("SecondHit", bolt.transform, 0, false);
            // The second hit's Transform is cached alongside the object itself.
            ls.secondHitTrans = ls.secondHit.transform;
            ls.myAudioSoruce = Audio(bolt, "thunder");

            GameObject curved = Go("CurvedWorld");
            CurveWorldViewer cwv = Add<CurveWorldViewer>(curved);
            // The viewer holds the curved-world controller on the same object and a separate
            // Curvature child transform.
            cwv.cwc = Add<VacuumShaders.CurvedWorld.CurvedWorld_Controller>(curved);
            cwv.curvature = Go("Curvature", curved.transform).transform;
        }

        // ---------------------------------------------------------------- the rider
        /// <summary>A rider prefab (Resources path, e.g. "Players/Player"), each rider on his own bike; LevelManager loads the chosen one.</summary>
        static GameObject BuildPlayer(string path, BikeName bikeName)
        {
            // The object is named after the last path segment, e.g. "Players/Player" becomes
            // "Player".
            GameObject p = Go(System.IO.Path.GetFileName(path));
            p.tag = "Player";
            // Start pose; resetPlayerTOTHis later copies this same position, so a reset returns
            // the rider here.
            p.transform.position = new Vector3(0, 2, 15);
            PlayerController pc = Add<PlayerController>(p);
            HandsBehaviour hands = Add<HandsBehaviour>(p);
            // Body (myChild) > Lean (tilted on boost) > Bike > Rider (ragdoll, hands) and the package seat.
            Transform body = Go("Body", p.transform).transform;
            Transform lean = Go("Lean", body).transform;
            GameObject bike = Go("Bike", lean);
            // The bike gets a kinematic Rigidbody before its renderer and wheel are attached.
            Body(bike, true);
            pc.bike = bike.transform;
            pc.mybikeTest = bike.transform;
            pc.myPlayerRenderer = Add<MeshRenderer>(bike);
            pc.allBikeRenders = new System.Collections.Generic.List<Renderer> { pc.myPlayerRenderer };
            pc.rotateWHeel = Go("Wheel", bike.transform).transform;
            // Only the main bike's wheel is flagged as the main boy's; bull and KTM leave it
            // false.
            Add<RotateWheel>(pc.rotateWHeel.gameObject).isMainBoy = bikeName == BikeName.mainBike;
            // The rider stays on the default layer and sits one unit above the bike's origin.
            GameObject rider = Go("Rider", bike.transform, 0);
            rider.transform.localPosition = new Vector3(0, 1, 0);
            // One Animator drives turning, hands and the ragdoll; all three hold the same
            // reference.
            Animator riderAnim = Add<Animator>(rider);
            pc.playerTurnANimator = riderAnim;
            hands.myAnimator = riderAnim;
            RagDollChar rag = Add<RagDollChar>(rider);
            GameObject hips = Go("Hips", rider.transform);
            rag.myAnimator = riderAnim;
            // The ragdoll has a single body, the hips, and the camera follows that same transform
            // once the rider falls.
            rag.bodies = new[] { Body(hips, true) };
            pc.ragDoll = rag;
            pc.CameraToFollowRagDoll = hips.transform;
            Add<RightHand>(Go("LeftHand", rider.transform)).isRightHand = false;
            Add<RightHand>(Go("RightHand", rider.transform)).isRightHand = true;
            // The package seat rides on the bike, so a held package leans and moves with it.
            pc.myChildSChild = Go("PackageSeat", bike.transform).transform;

            // The root's Rigidbody is kinematic, so it moves only by script.
            Body(p, true);
            // A trigger box 1.4 wide, 3 high and 3 deep at the root's origin; the same collider
            // fills both forSHield and notForShield.
            pc.forSHield = Box(p, new Vector3(0, 0, 0), new Vector3(1.4f, 3f, 3f), true);
            pc.notForShield = (BoxCollider)pc.forSHield;
            ParticlesRef refs = Add<ParticlesRef>(p);
            refs.steelBarsHit = Go("SteelBarsHit", p.transform, 0, false);
            refs.reverseCOntrols = Particles("ReverseControls", p.transform);
            pc.specialFeatures = Add<SpecialFeatures>(p);
            pc.specialFeatures.destructObj = Go("Destruct", p.transform, 0, false).transform;
            pc.myBikeName = bikeName;
            // Speed limits 50 to 200, with a starting speed of 40, below the minimum.
            pc.mSpeedMax = 200; pc.mSpeedMin = 50; pc.mSpeed = 40;
            pc.yTrasnformpowerUp = 2;
            pc.resetPlayerTOTHis = p.transform.position;
            // The rider's hit mask covers cars, dogs and static obstacles: bits 9, 20 and 30 give
            // 512 + 1048576 + 1073741824 = 1074266112. Bit 30 still fits a positive int.
            pc.carLayer = (1 << CarLayer) | (1 << DogLayer) | (1 << StaticLayer);
            // Street lights are tested against a separate mask, bit 23 alone.
            pc.streetLightLayer = 1 << HazardLayer;
            // Maps steering input -1..1 linearly to -3..3; an input of 0.5 gives 1.5.
            pc.turnCutv = AnimationCurve.Linear(-1, -3, 1, 3);
            pc.animCurveForTUrn = AnimationCurve.Linear(0, 0, 1, 1);
            pc.nonLinearity = AnimationCurve.Linear(0, 0, 1, 1);
            // The explosion source is on the root; the two clips are separate and assigned to
            // fields, not to the source.
            pc.carExplodeEffectSource = Audio(p, "explode");
            pc.explodeEffClip1 = Clip("explode1"); pc.expldoeEffClip2 = Clip("explode2");
            pc.dogToChaseThis = p.transform;

            // The transformed bike starts inactive under Lean, beside the normal bike, so it
            // inherits the boost tilt when shown.
            GameObject transformed = Go("BikeTransform", lean, 0, false);
            pc.blackBull = Body(transformed, true);
            pc.Nos = Go("Nos", p.transform, 0, false);
            pc.transformerNos = Go("TransformerNos", p.transform, 0, false);
            pc.Rocks = Go("Rocks", p.transform, 0, false);
            // Active at the start: PlayerController.Start finds its particle system with GetComponentInChildren.
            pc.effectReversee = Go("ReverseEffect", p.transform);
            // The reverse effect's particle system is its child, which is where a
            // GetComponentInChildren search on the active parent finds it.
            Particles("ReverseParticles", pc.effectReversee.transform);
            pc.lightning = Go("LightningFX", p.transform, 0, false);
            pc.spotLight = Go("SpotLight", p.transform);
            pc.shieldEffect = Go("ShieldEffect", p.transform, 0, false);
            // The trail component is added, then switched off until skidding turns it on.
            pc.skidMarks = Add<TrailRenderer>(Go("SkidMarks", p.transform));
            pc.skidMarks.enabled = false;
            pc.sand1 = Particles("Sand1", p.transform);
            pc.sand2 = Particles("Sand2", p.transform);
            GameObject music = Go("GameplaySfx", p.transform);
            MusicPlayerForGamePlay sfx = Add<MusicPlayerForGamePlay>(music);
            pc.musicFOrGamePlay = sfx;
            // A null clip name leaves the SFX source without a clip; the transformer clips below
            // are held as fields instead.
            sfx.sfxSource = Audio(music, null);
            sfx.transformerPowerUpClip = Clip("transformer_up"); sfx.transformerCrashClip = Clip("transformer_crash");
            sfx.transformerExitClip = Clip("transformer_exit"); sfx.transformBackClip = Clip("transform_back");

            // Transformer wakes after PlayerController (same object, added later): its Awake reads the bike.
            Transformer t = Add<Transformer>(p);
            // The transformer swaps between the normal bike and the inactive transformed one, and
            // carries the rider model between them.
            t.bikeObject = bike;
            t.bikeTransformObject = transformed;
            t.transformBikeAnimator = Add<Animator>(transformed);
            t.playerAnimator = riderAnim;
            t.playerModel = rider.transform;
            t.resetTransform = bike.transform;
            t.setPlayerModelOn = Go("TransformSeat", transformed.transform).transform;
            t.setPackageForPassanger = Go("PassengerSeat", transformed.transform).transform;
            // Crash and tyre-smoke particles are built active and then hidden, unlike the effects
            // created inactive through Go.
            t.transformParticle = Go("TransformParticle", p.transform, 0, false);
            t.onCrash = Particles("OnCrash", p.transform);
            t.onCrashobj = t.onCrash.gameObject;
            t.onCrashobj.SetActive(false);
            t.smokeOfTyre = Particles("TyreSmoke", p.transform);
            t.smokeOfTyreObj = t.smokeOfTyre.gameObject;
            t.smokeOfTyreObj.SetActive(false);
            t.CrashOffNOS = Go("CrashOffNos", p.transform, 0, false);
            // Camera distance runs from -22 to -30 and height from 12 to 24 over the transform;
            // the start values match the follow camera's zAway -22 and yAway 12.
            t.cameraCurve = AnimationCurve.Linear(0, -22, 1, -30);
            t.camHeight = AnimationCurve.Linear(0, 12, 1, 24);
            t.rotateCameraCurve = AnimationCurve.Linear(0, 12, 1, 20);
            t.andleOfROt = AnimationCurve.Linear(0, 0, 1, 10);
            t.curveRotational = AnimationCurve.Linear(0, 0, 1, 1);
            t.OnFinishPlayerCurve = AnimationCurve.Linear(0, 0, 1, 1);
            // The finish tilt runs 10 to 0, the reverse of andleOfROt's 0 to 10.
            t.OnFinishandleOfROt = AnimationCurve.Linear(0, 10, 1, 0);
            t.OnFirnishCameraZAway = AnimationCurve.Linear(0, -22, 1, -30);
            t.OnFinishCameraYAway = AnimationCurve.Linear(0, 12, 1, 24);
            // Vibration and bounce both rise from 12 to 14 at the midpoint and return to 12.
            t.vibrationCurve = new AnimationCurve(new Keyframe(0, 12), new Keyframe(0.5f, 14), new Keyframe(1, 12));
            t.bounceYAxis = new AnimationCurve(new Keyframe(0, 12), new Keyframe(0.5f, 14), new Keyframe(1, 12));
            return p;
        }

        /// <summary>The shadow rig SimpleFollow (found by PlayerController.Start; its Start takes the rider as its target).</summary>
        static SimpleFollow BuildShadowRig()
        {
            // The rig is a root object of its own, not a child of the rider.
            GameObject rig = Go("ShadowRig");
            SimpleFollow follow = Add<SimpleFollow>(rig);
            // Sits two units below whatever it follows.
            follow.offset = new Vector3(0, -2, 0);
            follow.cameraShadow = Go("CameraShadow", rig.transform).transform;
            follow.shadowProjector = Go("ShadowProjector", rig.transform).transform;
            // The shadow projector's draw component goes on the projector child, not on the rig
            // root.
            follow.drawTargetShadow = Add<DynamicShadowProjector.DrawTargetObject>(follow.shadowProjector.gameObject);
            return follow;
        }

        /// <summary>
        /// Builds the main camera and hands both cameras to the shadow rig.
        /// </summary>
        static void BuildCamera(SimpleFollow shadowRig)
        {
            GameObject cam = Go("Main Camera");
            cam.tag = "MainCamera";
            // The camera starts at height 14, 7 behind the origin, pitched down 12 degrees.
            cam.transform.position = new Vector3(0, 14, -7);
            cam.transform.rotation = Quaternion.Euler(12, 0, 0);
            Add<Camera>(cam);
            myFollowCam follow = Add<myFollowCam>(cam);
            // Follow distance 22 behind and 12 up, the same figures the transformer curves start
            // from.
            follow.zAway = -22; follow.yAway = 12;
            follow.MFScreenDistort = Add<MFExplosionPostFX>(cam);
            follow.snowEffect = Go("Snow", cam.transform, 0, false);
            follow.GreenEnvParticle = Go("GreenEnv", cam.transform, 0, false);
            follow.speedFX = Particles("SpeedFX", cam.transform);
            // The second camera is an inactive root object of its own; only the first is tagged
            // MainCamera.
            shadowRig.allCams = new[] { cam, Go("SecondCamera", null, 0, false) };
        }

        // ---------------------------------------------------------------- traffic
        static SpawnPool Pool(string name, params GameObject[] prefabs)
        {
            // The pool is built through HostLoop.AsAsset like the other prefabs, not placed in the
            // scene hierarchy.
            return HostLoop.AsAsset(() =>
            {
                SpawnPool pool = Add<SpawnPool>(new GameObject(name));
                foreach (GameObject prefab in prefabs) pool._perPrefabPoolOptions.Add(new PrefabPool(prefab.transform));
                return pool;
            });
        }

        /// <summary>
        /// Models are named name_1 to name_models; CarPool("blue_truck", …, 2) gives blue_truck_1
        /// and blue_truck_2 in a pool named blue_truck_pool.
        /// </summary>
        static SpawnPool CarPool(string name, CarName car, int models)
        {
            GameObject[] prefabs = new GameObject[models];
            for (int i = 0; i < models; i++) prefabs[i] = HostLoop.AsAsset(() => Car(name + "_" + (i + 1), car));
            return Pool(name + "_pool", prefabs);
        }

        /// <summary>
        /// Car data is shared: the first car built creates it, and every later car gets the same
        /// instance.
        /// </summary>
        static CarControllerData carData;

        /// <summary>A car: root (CarController, Rigidbody) at x 0, child 0 the body on the car layer, shifted to its lane.</summary>
        static GameObject Car(string name, CarName carName)
        {
            GameObject root = new GameObject(name);
            CarController cc = Add<CarController>(root);
            cc.carName = carName;
            cc.myRigid = Body(root, true);
            // A unit box on the root, added disabled.
            Box(root, Vector3.zero, Vector3.one, false).enabled = false;
            bool big = carName == CarName.bus;
            GameObject body = Go("Body", root.transform, CarLayer);
            // The bus body is 3.5 × 4 × 16 with centre height 2; every other car is 3.2 × 3 × 8
            // with centre height 1.5.
            Box(body, new Vector3(0, big ? 2 : 1.5f, 0), big ? new Vector3(3.5f, 4, 16) : new Vector3(3.2f, 3, 8), false);
            Add<MeshRenderer>(body);
            // Both shadow fields point to one Shadow child.
            cc.shadow = cc.carShadow = Go("Shadow", root.transform);
            // The car-to-car mask is bit 9 and the obstacle mask is bit 30, matching the body
            // layer and the static pieces' layer.
            cc.carLayer = 1 << CarLayer;
            cc.obstkleLater = 1 << StaticLayer;
            cc.rayTrans = new Transform[3];
            // The side-check points (a box 10 deep swept 3 to the side from each): on the root's middle line, one behind the
            // body and two ahead of it, clear of the car's own body, which a box starting inside it would find.
            float clear = big ? 13.5f : 9.5f;
            // With clear 9.5 the points sit at z -9.5, 9.5 and 13.5; for the bus, clear 13.5 gives
            // -13.5, 13.5 and 17.5. Each lies outside its body's half-length of 4 or 8.
            for (int i = 0; i < 3; i++) (cc.rayTrans[i] = Go("Ray" + i, root.transform).transform).localPosition = new Vector3(0, 1, i == 0 ? -clear : clear + 4 * (i - 1));
            // Indicators, near-miss arrow and night lights are inactive children of the body, so
            // they move with its lane shift.
            cc.indi = new[] { Go("IndicatorLeft", body.transform, 0, false), Go("IndicatorRight", body.transform, 0, false) };
            cc.arrowForNearMiss = Go("NearMissArrow", body.transform, 0, false);
            cc.arrowForNearMissAnimator = Add<Animator>(cc.arrowForNearMiss);
            cc.nightMode = Go("NightLights", body.transform, 0, false);
            if (carData == null)
            {
                carData = ScriptableObject.CreateInstance<CarControllerData>();
                // The yaw curve peaks at 1 halfway and returns to 0, while x movement rises
                // linearly from 0 to 1.
                carData.yRotationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
                carData.xMovementCurve = AnimationCurve.Linear(0, 0, 1, 1);
            }
            cc.carControllerData = carData;
            if (carName == CarName.DrivingGirl)
            {
                // Only the DrivingGirl car gets the extra controller, animator, spare collider and
                // skid listener.
                DrivingGirl dg = Add<DrivingGirl>(root);
                dg.actualChildTrans = body.transform;
                dg.carLayer = 1 << CarLayer;
                dg.DGAnim = Add<Animator>(root);
                // A second, disabled box the same size as a small car's body, handed to the
                // controller as the girl's collider.
                BoxCollider crazy = Box(body, new Vector3(0, 1.5f, 0), new Vector3(3.2f, 3, 8), false);
                crazy.enabled = false;
                cc.drivingGirlColldier = crazy;
                DGAnimatorEventListenr skid = Add<DGAnimatorEventListenr>(root);
                skid.SkidMark = Go("SkidMark", root.transform, 0, false);
                skid.myAudioSOurce = Audio(root, "skid");
                // The listener's controller field is private, so it is set by reflection.
                SetPrivate(skid, "carCOntroller", cc);
                dg.drivingGirlSkid = skid;
                // What her "start" clip fires: the skid, then the swerve into another lane.
                HostLoop.AddAnimationEvent(dg.DGAnim, "start", "SpawnSkid", 0.3f);
                HostLoop.AddAnimationEvent(dg.DGAnim, "start", "DrivingGirlGoneCrazy", 0.3f);
                // An armed girl's idle clip holds her in her lane (setAttributes puts her body at x 0).
                string[] idles = { "left_idle", "middle_idle", "right_idle" };
                for (int lane = 0; lane < 3; lane++)
                {
                    DrivingGirlIdle idle = ScriptableObject.CreateInstance<DrivingGirlIdle>();
                    // Idle x is 7 × (lane - 1): -7, 0 and 7 for left, middle and right.
                    idle.x = 7f * (lane - 1);
                    HostLoop.AddStateBehaviour(dg.DGAnim, idles[lane], idle);
                }
            }
            return root;
        }

        /// <summary>An obstacle: one child per lane (x -7.5/0/7.5), each with breakable pieces on the static layer.</summary>
        static SpawnPool StaticPool()
        {
            // Three obstacle kinds; the loop index becomes both the name slot and the
            // myStaticObjName value.
            GameObject[] prefabs = new GameObject[3];
            string[] names = { "barrel", "road_barrier_1", "Cone" };
            for (int n = 0; n < 3; n++)
            {
                // A per-iteration copy, so each factory reads its own kind rather than the loop
                // counter.
                int kind = n;
                prefabs[n] = HostLoop.AsAsset(() =>
                {
                    GameObject root = new GameObject(names[kind]);
                    StaticObject so = Add<StaticObject>(root);
                    so.objName = (StaticObject.myStaticObjName)kind;
                    so.Shadow = Go("Shadow", root.transform);
                    // Every obstacle carries all three lane variants; whichLaneObjectToSpawn and
                    // allRIgidBodies share the lane index.
                    so.allRIgidBodies = new AllRigidBodies[3];
                    so.whichLaneObjectToSpawn = new GameObject[3];
                    for (int lane = 0; lane < 3; lane++)
                    {
                        GameObject laneObj = so.whichLaneObjectToSpawn[lane] = Go("Lane" + lane, root.transform);
                        // Lanes sit at x -7.5, 0 and 7.5.
                        laneObj.transform.localPosition = new Vector3(-7.5f + 7.5f * lane, 0, 0);
                        // The three lists start empty; only the arrays are sized here, two pieces
                        // per lane.
                        AllRigidBodies parts = so.allRIgidBodies[lane] = new AllRigidBodies
                        {
                            myRigid = new Rigidbody[2], myCoolider = new Collider[2], allShadows = new GameObject[2],
                            myROtation = new System.Collections.Generic.List<Quaternion>(),
                            myPositions = new System.Collections.Generic.List<Vector3>(),
                            myTransform = new System.Collections.Generic.List<Transform>(),
                        };
                        for (int k = 0; k < 2; k++)
                        {
                            GameObject piece = Go("Piece" + k, laneObj.transform, StaticLayer);
                            // The two pieces stand at x -1.5 and 1.5 within the lane, one unit up.
                            piece.transform.localPosition = new Vector3(-1.5f + 3 * k, 1, 0);
                            parts.myRigid[k] = Body(piece, true);
                            // Each piece has a kinematic body and a 2.5 × 2 × 2 trigger on the
                            // static layer.
                            parts.myCoolider[k] = Box(piece, Vector3.zero, new Vector3(2.5f, 2, 2), true);
                            parts.allShadows[k] = Go("Shadow", piece.transform);
                        }
                    }
                    return root;
                });
            }
            return Pool("StaticObjects", prefabs);
        }

        /// <summary>Road pieces of one environment (TrackData from 0 to end), each with a street light.</summary>
        static SpawnPool RoadPool(TrackName env)
        {
            // A local factory for one road piece that runs from 0 to end, with its street light.
            GameObject Piece(string name, TrackName track, float end) => HostLoop.AsAsset(() =>
            {
                GameObject root = new GameObject(name);
                TrackData td = Add<TrackData>(root);
                td.trackName = track; td.start = 0; td.end = end;
                // Only the City track is flagged as city.
                td.isCity = track == TrackName.City;
                td.selfObj = root;
                // The road root gets a kinematic body and a renderer but no collider.
                Body(root, true);
                Add<MeshRenderer>(root);
                GameObject light = Go("StreetLight", root.transform, HazardLayer);
                // A tall post: its head (StreetLight's collider, local z up) stands at the transformer's flight height 31.5.
                light.transform.localScale = new Vector3(1, 1, 3.35f);
                Add<MeshRenderer>(light);
                // A unit trigger box, stretched along local z by the 3.35 scale on the transform.
                Box(light, Vector3.zero, Vector3.one, true);
                Body(light, true);
                Add<StreetLight>(light);
                return root;
            });
            // Two pieces of lengths 100 and 200; in the Snow pool the second is tagged Bridge
            // instead of Snow.
            return Pool("Road_" + env, Piece("Road_" + env + "_1", env, 100), Piece("Road_" + env + "_2", env == TrackName.Snow ? TrackName.Bridge : env, 200));
        }

        /// <summary>Resources "OneLaneManager": a pool whose prefab 1 is the lane marker OneLaneClear lays.</summary>
        static GameObject LaneMarkers()
        {
            // A local helper that builds one marker with its big flag.
            GameObject Marker(string name, bool isBig)
            {
                GameObject m = new GameObject(name);
                Add<OneLaneClearController>(m).isBig = isBig;
                Add<MeshRenderer>(m);
                return m;
            }
            // Prefab 0 is the big marker and prefab 1 the small one.
            SpawnPool pool = Pool("OneLaneManager", HostLoop.AsAsset(() => Marker("LaneMarkerBig", true)), HostLoop.AsAsset(() => Marker("LaneMarker", false)));
            // The Resources asset is the pool's GameObject, not the SpawnPool component.
            return pool.gameObject;
        }

        // ---------------------------------------------------------------- feature prefabs
        static GameObject Dog()
        {
            // The dog's layer is one of the bits in the rider's hit mask.
            GameObject dog = new GameObject("Dog") { layer = DogLayer };
            DogStarter ds = Add<DogStarter>(dog);
            DogController dc = Add<DogController>(dog);
            // The starter holds the controller on the same object.
            ds.dc = dc;
            ds.carLayer = 1 << CarLayer;
            ds.disableParticle = Go("DisableParticle", dog.transform, 0, false);
            ds.dogArrow = Go("DogArrow", dog.transform, 0, false);
            ds.dogShadowWhenOnBlueTruck = Go("ShadowOnTruck", dog.transform, 0, false);
            ds.shadowWHileHChasing = Go("ShadowChasing", dog.transform, 0, false);
            dc.myRIgid = Body(dog, true);
            dc.myAudioSource = Audio(dog, "dog_idle");
            // dogIdle reuses the clip already on the source; dogChasing is a separate clip.
            dc.dogIdle = dc.myAudioSource.clip; dc.dogChasing = Clip("dog_chasing");
            // Day and night materials differ only by name here, both using the Standard shader.
            dc.dayMat = new Material(Shader.Find("Standard")) { name = "dog_day" };
            dc.nightMat = new Material(Shader.Find("Standard")) { name = "dog_night" };
            dc.myAnimator = Add<Animator>(dog);
            dc.myRender = Add<MeshRenderer>(dog);
            dc.zAway = -20;
            dc.carLayer = 1 << CarLayer;
            dc.dogXPosCurve = AnimationCurve.Linear(0, 0, 1, 1);
            // One 2 × 3 × 3 trigger fills beforeChase, myColider and frontCollider; the chase box
            // is one unit deeper at 2 × 3 × 4 and starts disabled.
            dc.beforeChase = dc.myColider = dc.frontCollider = Box(dog, new Vector3(0, 0, 0), new Vector3(2, 3, 3), true);
            dc.whileChase = Box(dog, new Vector3(0, 0, 0), new Vector3(2, 3, 4), true);
            dc.whileChase.enabled = false;
            Add<DogAnimatiorEvents>(dog);
            // The bite clip ends with the jump that catches the rider.
            HostLoop.AddAnimationEvent(dc.myAnimator, "trig_conti", "DoneJump", 1f);
            return dog;
        }

        static GameObject Bone()
        {
            GameObject bone = new GameObject("BoneCube");
            BoneController bc = Add<BoneController>(bone);
            // The bone's body is kinematic, like every other body built here.
            bc.myRigid = Body(bone, true);
            bc.myAnimator = Add<Animator>(bone);
            bc.myAudioSOruce = Audio(bone, "bone_throw");
            return bone;
        }

        static GameObject Helicopter()
        {
            GameObject heli = new GameObject("Helicopter_parent");
            HelicopterController hc = Add<HelicopterController>(heli);
            // The helicopter starts in its Empty state.
            hc.myState = HelicopterController.HelicopterStates.Empty;
            // zPos: ThrowSimulation's arc flies at 1.5·sqrt(d·g/2), g = 3·mSpeed (150..700), d = the distance at the throw;
            // it outruns the rider only when the helicopter is more than about mSpeed/3.4 ahead, and from about 100 it
            // reaches it in about one game second (the slow-motion second) at the usual speeds.
            hc.yPos = 8; hc.zPos = 100;
            hc.myRIgid = Body(heli, true);
            hc.myAudioSOurce = Audio(heli, "rotor");
            // Both snapshots are created directly and given only a name.
            hc.normalSnap = new AudioMixerSnapshot { name = "normal" };
            hc.heliSnapShot = new AudioMixerSnapshot { name = "heli" };
            GameObject model = Go("Model", heli.transform);
            hc.myANim = Add<Animator>(model);
            Add<HelicopterAnimEvents>(model);
            // The hook sits on the helicopter layer three units below the body, the layer
            // ThrowSimulation's myHelilayer mask looks for.
            GameObject hook = Go("PackageHook", heli.transform, HeliLayer);
            hook.transform.localPosition = new Vector3(0, -3, 0);
            Box(hook, Vector3.zero, new Vector3(3, 3, 3), true);
            // myChild and goodsToPlaceIn are the same hook transform.
            hc.myChild = hc.goodsToPlaceIn = hook.transform;
            hc.ArrowForTUts = Go("ArrowForTuts", heli.transform, 0, false);
            hc.ArrowTutsLane0 = Go("ArrowTutsLane0", heli.transform, 0, false);
            hc.camROtationalCUrve = AnimationCurve.Linear(0, 12, 1, 20);
            hc.cameraHeight = AnimationCurve.Linear(0, 12, 1, 15);
            // The clips' events: the intro ends and the helicopter idles; a lane change ends idle; the exit ends it.
            foreach (string side in new[] { "left", "middle", "right" })
            {
                // At 2 s into each intro, introFinish and enterIdle are added in that order; each
                // exit fires finishHeli at 2 s.
                HostLoop.AddAnimationEvent(hc.myANim, "intro_" + side, "introFinish", 2f);
                HostLoop.AddAnimationEvent(hc.myANim, "intro_" + side, "enterIdle", 2f);
                HostLoop.AddAnimationEvent(hc.myANim, "exit_from_" + side, "finishHeli", 2f);
            }
            // All six lane-to-lane moves fire enterIdle at 1 s.
            foreach (string move in new[] { "left_to_right", "left_to_middle", "middle_to_left", "middle_to_right", "right_to_middle", "right_to_left" })
                HostLoop.AddAnimationEvent(hc.myANim, move, "enterIdle", 1f);
            return heli;
        }

        /// <summary>
        /// These are matched against PackageName.ToString(), so they must spell the enum names
        /// exactly.
        /// </summary>
        static readonly string[] Passengers = { "Man_airport", "Transformer_Kid", "Gangster", "Granny" };

        static GameObject Package(PackageController.PackageName name)
        {
            GameObject pkg = new GameObject(name.ToString());
            PackageController pc = Add<PackageController>(pkg);
            ThrowSimulation ts = Add<ThrowSimulation>(pkg);
            pc.myRIgid = Body(pkg, true);
            pc.myAnimator = ts.myAnim = Add<Animator>(pkg);
            pc.currentPackageName = name;
            // Only Atv_Wheel and Milk_can are two-handed; every other package is one-handed.
            pc.isOneHand = name != PackageController.PackageName.Atv_Wheel && name != PackageController.PackageName.Milk_can;
            // A package counts as a passenger when its enum name appears in Passengers.
            pc.isPassanger = Array.IndexOf(Passengers, name.ToString()) >= 0;
            Vector3 seat = new Vector3(0, 1.2f, -0.8f);
            // All six bike and transform seats use the same offset: 1.2 up and 0.8 behind.
            pc.packagePositions = new PackagePositions { mainBike = seat, ktmBike = seat, bullBike = seat, mainBoyTransform = seat, ktmBikeTransom = seat, bulLTrnasform = seat };
            if (pc.isPassanger)
            {
                // Only passengers get a body with a single-hips ragdoll sharing the package's
                // animator.
                GameObject body = Go("Body", pkg.transform);
                pc.ragDoll = Add<RagDollChar>(body);
                pc.ragDoll.myAnimator = pc.myAnimator;
                pc.ragDoll.bodies = new[] { Body(Go("Hips", body.transform), true) };
            }
            ts.Projectile = pkg.transform;
            ts.myHelilayer = 1 << HeliLayer;
            // Throws avoid the car layer, bit 9 only.
            ts.myAvoiderLayer = 1 << CarLayer;
            return pkg;
        }

        // ---------------------------------------------------------------- small helpers
        public static GameObject Go(string name, Transform parent = null, int layer = 0, bool active = true)
        {
            GameObject go = new GameObject(name) { layer = layer };
            if (parent != null) go.transform.SetParent(parent, false);
            // Components added to an object made inactive here wait to wake until it is first
            // activated.
            if (!active) go.SetActive(false);
            return go;
        }

        static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

        static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
        {
            BoxCollider box = Add<BoxCollider>(go);
            box.center = center; box.size = size; box.isTrigger = trigger;
            return box;
        }

        /// <summary>
        /// Reuses a Rigidbody already on the object, so a second call only resets isKinematic.
        /// </summary>
        static Rigidbody Body(GameObject go, bool kinematic)
        {
            Rigidbody rb = go.GetComponent<Rigidbody>() ?? Add<Rigidbody>(go);
            rb.isKinematic = kinematic;
            return rb;
        }

        static ParticleSystem Particles(string name, Transform parent) { return Add<ParticleSystem>(Go(name, parent)); }

        /// <summary>
        /// A one-second mono clip at 44100 Hz; no sample data is written into it here.
        /// </summary>
        static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }

        static AudioSource Audio(GameObject go, string clip)
        {
            AudioSource a = Add<AudioSource>(go);
            // With a null name, the source is left without a clip.
            if (clip != null) a.clip = Clip(clip);
            return a;
        }

        /// <summary>A private [SerializeField] the scene file would set.</summary>
        static void SetPrivate(object target, string field, object value)
        {
            // If no field has that name, GetField returns null and the SetValue call throws a
            // NullReferenceException.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }
    }
}
