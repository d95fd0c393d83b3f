using System;
using System.IO;
using System.Linq;
using Nordatia;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestHost;

// Issue 5, one test a job: the power-ups (transformer on the three bikes, lane clear, shield) and their tutorials,
// in the gameplay scene the host builds (ScenesPlay), charged by real near misses.
public class PowerTests : IDisposable
{
    static StringWriter log;

    public void Dispose() { HostLoop.Output = Console.Out; }

    /// <summary>
    /// A level started on its own data folder with the chosen rider ("ChoosePlayer"), a fixed seed and the game's log
    /// kept; the rider holds full speed between the middle and right lanes (x 3.5), where cars pass close on both sides.
    /// </summary>
    static void Play(int level, int choosePlayer = 0)
    {
        Fresh(level);
        HostLoop.Output = log = new StringWriter();
        LoadLevel(level, choosePlayer);
        HostLoop.Step();
        HostLoop.Touch = true;
        SteerTo(3.5f);
    }

    static void SteerTo(float x) { TestHost.SteerTo(x, 0.3f); }

    static int Banked { get { return NearMissCalculator.nearMissCalculator.NearMisCacl; } }
    static int NearMisses { get { return LevelStatsCounter.levelStatsCounter.NearMissCounter; } }

    /// <summary>The OK/Finish button of a hint panel, once the panel shows.</summary>
    static void Ok(GameObject panel, float within)
    {
        Assert.True(Until(() => panel.activeInHierarchy, within), panel.name + " not shown");
        Click(panel.GetComponentInChildren<Button>().gameObject);
    }

    [Theory]
    [InlineData(0, BikeName.mainBike, typeof(MainBoyTransform))]
    [InlineData(4, BikeName.ktmBike, typeof(KTMGirlTransform))]
    [InlineData(2, BikeName.bull, typeof(BlackBullTransfoemer))]
    public void TheTransformerIsChargedByNearMissesStartedByItsButtonAndEndsOrCrashes(int rider, BikeName bike, Type kind)
    {
        Play(14, rider);
        Transformer t = Transformer.instance;
        Assert.Equal(bike, Pc.myBikeName);
        Assert.IsType(kind, t.transformanble);
        Assert.False(Ui.TransformerBtn.interactable);

        Assert.True(Until(() => Ui.TransformerBtn.interactable, 40f), "near misses " + Banked);
        Assert.InRange(Banked, 10, 11);
        Click(Ui.TransformerBtn.gameObject);
        Assert.True(Pc.isTransformerGoing);
        Assert.False(Ui.TransformerBtn.interactable);
        Assert.Equal(t.setPlayerModelOn, t.playerModel.parent);
        if (bike == BikeName.bull)
        {
            // No flight: a shielded charge on the transform model; ramming a bmw ends it.
            Assert.True(Pc.shieldGOing && t.bikeTransformObject.activeSelf);
            Assert.Equal(2f, Pc.myTransform.position.y);
            SpawnPool bmw = TrafficRedefined.trafficRedefined.myCarPools[2];
            Transform car = bmw.Spawn(bmw._perPrefabPoolOptions[0].prefab, Pc.myTransform.position + Vector3.forward * 40f, Quaternion.identity);
            car.GetComponent<CarController>().TrafficManager_carLaneSet(car, 1, -1, false);
        }
        else
        {
            // In the air at 31.5 after the climb; the street lights' heads stand over the road edges.
            HostLoop.Run(1.6f);
            Assert.Equal(31.5f, Pc.myTransform.position.y, 1);
            SteerTo(10f);
        }
        Assert.True(Until(() => log.ToString().Contains("Transformer crashed"), 5f));
        SteerTo(3.5f);
        Assert.True(Until(() => !Pc.isTransformerGoing, 3f));

        // Back on the bike; the 10 near misses are spent a moment later and the button waits for 10 more.
        Assert.True(Until(() => log.ToString().Contains("Transformer done"), 4f));
        Assert.Equal(NearMisses - 10, Banked);
        Assert.Equal(Pc.constY, Pc.myTransform.position.y);
        Assert.True(t.bikeObject.activeSelf && !t.bikeTransformObject.activeSelf);
        Assert.Equal(Pc.bike, t.playerModel.parent);
        Assert.False(Pc.shieldGOing);
        Assert.True(LevelStatsCounter.levelStatsCounter.isTransformerIsUsed);
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void TheLaneClearEmptiesTheRidersLaneForFiveSecondsAndSpendsFiveNearMisses()
    {
        Play(14);
        Assert.True(Until(() => Ui.ClearLaneBtn.interactable, 30f));
        Click(Ui.ClearLaneBtn.gameObject);
        TrafficRedefined tr = TrafficRedefined.trafficRedefined;
        Assert.Equal(Pc.getPlayerLane(), tr.clearLane);
        Assert.True(OneLaneClear.oneLaneClear.isClearLaneGoing);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<OneLaneClearController>(), m => m.gameObject.activeInHierarchy);
        HostLoop.Run(1f);
        CarController[] inLane = UnityEngine.Object.FindObjectsOfType<CarController>()
            .Where(c => c.gameObject.activeInHierarchy && c.myLane == tr.clearLane && c.myChild.position.z > Pc.myTransform.position.z).ToArray();
        Assert.All(inLane, c => Assert.True(c.isExploded));
        Assert.Null(tr.SpawnCars(tr.clearLane, 300f));

        Assert.True(Until(() => !OneLaneClear.oneLaneClear.isClearLaneGoing, 5f));
        Assert.Equal(-1, tr.clearLane);
        HostLoop.Run(6.1f);
        Assert.Equal(NearMisses - 5, Banked);
        Assert.Equal(1, LevelStatsCounter.levelStatsCounter.laneClearUsedCtr);
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void TheShieldSmashesTheCarsAheadForTenSeconds()
    {
        Play(14);
        HostLoop.Run(3f);
        Click(Ui.shield);
        Assert.True(Pc.shieldGOing);
        Transform car = TrafficRedefined.trafficRedefined.SpawnCars(1, 60f);
        HostLoop.Run(1f);
        Assert.True(car.GetComponent<CarController>().isExploded);
        Assert.False(LevelManager.levelManager.IsPlayerCrash);
        HostLoop.Run(9f);
        Assert.False(Pc.shieldGOing);
        Assert.Empty(HostLoop.Errors);
    }

    /// <summary>
    /// The all-in-one follower's animator eases to 1 while the throttle is held and to 1.5 when it is lifted: a lift and
    /// a new press within its 0.2 s wait leave the held speed alone in charge. The host's scenes build no such rig; it is
    /// added here as a scene would hold it.
    /// </summary>
    [Fact]
    public void AQuickLiftAndPressLeaveTheFollowersAnimatorAtTheHeldSpeed()
    {
        Play(14);
        GameObject rig = new GameObject("AllInOne");
        AllInOneFollow follow = rig.AddComponent<AllInOneFollow>();
        follow.myAnimator = rig.AddComponent<Animator>();
        follow.followTransform = Pc.myTransform;
        HostLoop.Touch = false;
        HostLoop.Step();
        HostLoop.Touch = true;
        HostLoop.Run(3f);
        Assert.Equal(1f, follow.myAnimator.speed);
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void TheTransformerTutorialChargesSlowsForTheButtonFliesReplaysACrashAndWins()
    {
        Play(4);
        Assert.False(Ui.TransformerBtn.interactable);
        Assert.True(Until(() => Ui.TransformerBtn.interactable, 120f));
        HostLoop.Run(1f);
        Assert.Equal(0.5f, Time.timeScale, 2);
        Click(Ui.TransformerBtn.gameObject);
        Assert.True(TransformerTutorials.transformerTutorials.isStep1Complete);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Pc.isTransformerGoing);
        // A street light hit in the air replays the flight (MainBoyTransform.CrashingTuts).
        HostLoop.Run(1.6f);
        SteerTo(10f);
        Assert.True(Until(() => log.ToString().Contains("flight restarts"), 6f));
        SteerTo(3.5f);
        Assert.True(Until(() => LevelManager.levelManager.isGameWon(), 32f));
        Assert.Equal(LevelManager.GameOverTypes.TransformerTuts, LevelManager.levelManager.gameOverTypes);
        Assert.True(TransformerTutorials.transformerTutorials.isStep2Complete);
        Assert.Equal(Pc.bike, Transformer.instance.playerModel.parent);
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void TheLaneClearTutorialTeachesNearMissesThenTheButtonAndWins()
    {
        Play(3);
        OneLaneClearTuts tuts = OneLaneClearTuts.oneLaneClearTuts;
        Ok(tuts.step1, 3f);
        Ok(tuts.step1NearMissOccured, 20f);
        Assert.True(Until(() => tuts.clickTransofmrerButton.activeInHierarchy, 60f));
        Assert.True(Ui.ClearLaneBtn.interactable);
        Click(Ui.ClearLaneBtn.gameObject);
        Assert.True(OneLaneCLearTutorials.oneLaneClearTutorials.isStep1Complete);
        Assert.True(OneLaneClear.oneLaneClear.isClearLaneGoing);
        Ok(tuts.finishTutorials, 25f);
        Assert.True(LevelManager.levelManager.isGameWon());
        Assert.Equal(LevelManager.GameOverTypes.OneLaneCLearTuts, LevelManager.levelManager.gameOverTypes);
        Assert.Empty(HostLoop.Errors);
    }
}
