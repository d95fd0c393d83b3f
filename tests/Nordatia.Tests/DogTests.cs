using System;
using System.Linq;
using Nordatia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestHost;

// Issue 5, the dog and the bone (level 8 has one dog; level 7 is the dog tutorial): a fast rider who passes the dog
// is chased; after the energy bar the bone button throws a bone that leads the dog away; a rider who lets go of the
// throttle is caught.
public class DogTests
{
    /// <summary>A new process on its own data folder, then the gameplay scene on the level, with a fixed seed.</summary>
    static void Play(int level, Action<SaveData> before = null)
    {
        Fresh(level);
        before?.Invoke(Save);
        TestHost.Play(level, 0.1f);
    }

    static DogStarter Dog { get { return DogStarter.dogStarter; } }

    /// <summary>Frames until done, the rider between the middle and right lanes (x 3.5) with the throttle as asked.</summary>
    static bool Ride(Func<bool> done, float seconds, bool throttle = true, Action driver = null)
    {
        return RideSteeringTo(done, seconds, () => 3.5f, () => { HostLoop.Touch = throttle; driver?.Invoke(); });
    }

    static bool Chasing() { return Dog.isChasing && Dog.dc.myDogState == DogController.DogState.Chase; }

    [Fact]
    public void TheDogChasesAFastRiderAndABoneLeadsItAway()
    {
        Play(8, s => s.totalBones = 2);
        Assert.False(Dog.gameObject.activeSelf);
        Assert.True(Ride(Chasing, 30f), "the dog gives chase");
        Assert.Equal(1, LevelStatsCounter.levelStatsCounter.numberOfTimesDogChased);
        Assert.True(DogUI.dogUI.energyBarObj.activeInHierarchy);
        Assert.True(Ride(() => DogUI.dogUI.boneBtn.activeInHierarchy, 9f), "the bone button after the energy bar");
        Assert.True(Chasing());
        Assert.InRange(PlayerController.playerController.myTransform.position.z - Dog.myTransform.position.z, 15f, 30f);

        Assert.True(HostLoop.Click(UIManager.uiManager.DogBoneThrow.gameObject));
        Assert.Equal(1, SaveDataController.GetSaveData().totalBones);
        Assert.Equal(1, LevelStatsCounter.levelStatsCounter.totalBonesUsed);
        Assert.False(DogUI.dogUI.boneBtn.activeSelf);
        Assert.True(Ride(() => Dog.dc.myDogState == DogController.DogState.StopChasing, 0.5f), "the hand lets the bone go");
        Assert.True(Ride(() => !Dog.gameObject.activeSelf, 5f), "the dog runs after the bone and is gone");
        Assert.False(Lm.IsPlayerCrash);
    }

    [Fact]
    public void ARiderWhoSlowsDownIsBittenAndThePooledDogForgetsTheBite()
    {
        Play(8);
        Assert.True(Ride(Chasing, 30f));
        Assert.True(Ride(() => Lm.IsPlayerCrash, 6f, false), "the dog closes in and bites");
        Assert.True(Dog.dc.playerBite);
        Assert.Equal(1, LevelStatsCounter.levelStatsCounter.outByDog);
        Assert.False(Lm.isGameOver());
        Assert.True(Ride(() => !Lm.IsPlayerCrash, 10f), "the rider is back on the road");
        // The dog went back to the pool; its next chase starts without the old bite (DogController.OnDisable).
        Assert.False(Dog.gameObject.activeSelf);
        Assert.False(Dog.dc.playerBite);
    }

    [Fact]
    public void AfterABiteAndTheRespawnTheShadowIsBackAndTheThrottlePullsTheCameraAgain()
    {
        Play(8);
        myFollowCam cam = myFollowCam.MyFollow;
        GameObject shadow = SimpleFollow.simpleFOllow.shadowProjector.gameObject;
        Assert.True(Ride(Chasing, 30f));
        Assert.True(Ride(() => Lm.IsPlayerCrash, 6f, false), "the dog closes in and bites");
        HostLoop.Step();
        Assert.False(shadow.activeSelf);
        Assert.True(Ride(() => !Lm.IsPlayerCrash, 10f, false), "the rider is back on the road");
        Ride(() => false, 1f, false);
        Assert.True(shadow.activeSelf);
        Assert.InRange(cam.zAway, cam.parmanantZAway - 0.1f, cam.parmanantZAway + 0.1f);
        Assert.True(Ride(() => cam.zAway < cam.parmanantZAway - 3f, 1f), "the throttle pulls the camera back");
    }

    [Fact]
    public void ADogFromABlueTruckIsGoneAfterItsBiteAndTheRespawn()
    {
        // Level 9 on seed 7: the first dog rides a blue truck.
        Fresh(7);
        TestHost.Play(9, 0.1f);
        Assert.True(Ride(Chasing, 30f));
        Assert.Equal(DogStarter.DogSpawnState.blueTruck, Dog.dogSpawnState);
        Assert.True(Ride(() => Lm.IsPlayerCrash, 6f, false), "the dog closes in and bites");
        Assert.True(Ride(() => !Lm.IsPlayerCrash, 10f), "the rider is back on the road");
        Assert.False(Dog.gameObject.activeSelf);
    }

    [Fact]
    public void WithTheCloudSwitchOnABiteEndsTheLevel()
    {
        Play(8, s => SaveDataController.SetPlayerPrefValue(PlayerPrefStorage.is_out_by_dog, 1));
        Assert.True(Ride(Chasing, 30f));
        Assert.True(Ride(() => Lm.isGameOver(), 6f, false));
        Assert.Equal(LevelManager.GameOverTypes.Dog, Lm.gameOverTypes);
        Assert.Equal(myFollowCam.CamState.dead, myFollowCam.MyFollow.myState);
    }

    [Fact]
    public void TheDogTutorialRunsItsStepsAndWins()
    {
        Play(7);
        DogTutsUI ui = DogTutsUI.dogTutsUI;
        Button bone = UIManager.uiManager.DogBoneThrow;
        // The player presses each hint's OK (or Finish) once it shows, and the bone button when it can be pressed.
        Action driver = () =>
        {
            foreach (Button ok in ui.GetComponentsInChildren<Button>().Where(b => b.name.EndsWith("Ok")))
                HostLoop.Click(ok.gameObject);
            if (bone.gameObject.activeInHierarchy && bone.interactable) HostLoop.Click(bone.gameObject);
        };
        Assert.True(Ride(() => Lm.isGameWon(), 150f, true, driver), "the tutorial ends");
        Assert.Equal(LevelManager.GameOverTypes.DogTuts, Lm.gameOverTypes);
        DogTutorials tuts = DogTutorials.dogTutorials;
        Assert.True(tuts.completeStep1 && tuts.completeStep2 && tuts.completeStep3 && tuts.isStep4Complete);
        Assert.True(LevelStatsCounter.levelStatsCounter.numberOfTimesDogChased >= 3);
        Assert.Equal(0, LevelStatsCounter.levelStatsCounter.outByDog);
    }

    [Fact]
    public void ATransformerInTheBoneTimeHoldsItsClock()
    {
        // Seed 1: the near misses for the transformer are there when the bone button shows.
        Fresh(1);
        TestHost.Play(8, 0.1f);
        Assert.True(Ride(Chasing, 30f));
        Assert.True(Ride(() => DogUI.dogUI.boneBtn.activeInHierarchy, 9f));
        // Two of the bone button's eight seconds pass, then the transformer flies for twelve.
        Ride(() => false, 2f);
        float fill = DogUI.dogUI.myEnergyBar.fillAmount;
        Click(Ui.TransformerBtn.gameObject);
        Assert.True(Ride(() => !Pc.isTransformerGoing, 15f));
        Ride(() => false, 0.1f);
        Assert.InRange(DogUI.dogUI.myEnergyBar.fillAmount, fill, fill + 0.05f);
        // The six seconds left run after it; then the dog gives up.
        Assert.False(Ride(() => !DogUI.dogUI.boneBtn.activeInHierarchy, 5.5f), "the bone time is cut short");
        Assert.True(Ride(() => Dog.dc.myDogState == DogController.DogState.Disappear, 1f));
    }

    [Fact]
    public void ABiteThatLandsOnTheTransformedBullLeavesTheNextCrashToTheBike()
    {
        // Seed 5, the bull: the rider lets go as the transformer is charged; as the dog bites he transforms, and the
        // bite's crash throws the black bull.
        Fresh(5);
        TestHost.Play(8, 0.1f, 2);
        Transformer t = Transformer.instance;
        Transform bike = t.bikeObject.transform, bull = t.bikeTransformObject.transform, seat = bike.parent;
        Assert.True(Ride(Chasing, 30f));
        Assert.True(Ride(() => Ui.TransformerBtn.interactable, 10f));
        Assert.True(Ride(() => Dog.dc.playerBite, 8f, false));
        Click(Ui.TransformerBtn.gameObject);
        Assert.True(Ride(() => Lm.IsPlayerCrash, 2f));
        Assert.Null(bull.parent);
        Assert.True(Ride(() => !Lm.IsPlayerCrash, 5f));
        Assert.Equal(seat, bull.parent);
        Assert.True(Ride(() => !Pc.isTransformerGoing, 12f));
        // The next crash, into a car once the shield is off, throws the bike, and the respawn brings it back.
        Assert.True(RideSteeringTo(() => !Pc.shieldGOing && Math.Abs(Pc.myTransform.position.x) < 0.2f, 3f, () => 0f));
        TrafficRedefined.trafficRedefined.SpawnCars(1, 40f);
        Assert.True(RideSteeringTo(() => Lm.IsPlayerCrash, 2f, () => 0f));
        Assert.Null(bike.parent);
        Assert.False(bike.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(seat, bull.parent);
        Assert.True(Ride(() => !Lm.IsPlayerCrash, 5f));
        Assert.Equal(seat, bike.parent);
        Assert.True(bike.GetComponent<Rigidbody>().isKinematic);
    }
}
