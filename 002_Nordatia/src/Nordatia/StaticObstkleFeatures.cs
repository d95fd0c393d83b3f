/*
 * Runs a limited number of static obstacle patterns once enough of the level has been played. A
 * MovementEffects coroutine polls level progress, raises TrafficRedefined's canStartStaticPattern
 * flag and waits for it to be cleared. It then pauses for a random 4 to 8 seconds, then waits on
 * the level's curve and on the player's transformer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using MovementEffects;

namespace Nordatia{
	public class StaticObstkleFeatures : MonoBehaviour {

    void Start()
    {
        Timing.RunCoroutine(StaticObstkleSpawnner());
    }

    IEnumerator<float> StaticObstkleSpawnner()
    {

        int maxTime = LevelDataLoader.levelDataLoader.myLevelData.featuresData.maxStaticPattern;
        float startTimer = LevelDataLoader.levelDataLoader.myLevelData.featuresData.startTimerOfStaticPatter;

        // Polls every half second until completion passes the level's start value.
        while (startTimer >= LevelManager.levelManager.PercentageOfGamePlayCOmpleted()) {
            yield return Timing.WaitForSeconds(0.5f);
        }
        while (maxTime > 0)
        {
            maxTime--;
            TrafficRedefined.trafficRedefined.canStartStaticPattern = true;
            while (TrafficRedefined.trafficRedefined.canStartStaticPattern)
            {
                yield return Timing.WaitForSeconds(1f);
            }
            yield return  Timing.WaitForSeconds(RandomNumber.provideRnd(4f, 8f));
            // Holds the next round while the curve, evaluated at current completion, is 0.5 or
            // lower.
            while (LevelDataLoader.levelDataLoader.myLevelData.featuresData.staticPatternController.Evaluate(LevelManager.levelManager.PercentageOfGamePlayCOmpleted())<= 0.5f)
            {
                yield return Timing.WaitForSeconds(1f);
            }

            // The next round waits while the transformer runs, as HelicopterFeature's loop does.
            while (PlayerController.playerController.isTransformerGoing)
            {
                yield return Timing.WaitForSeconds(1f);
            }
        }
        yield return 0.0f;
    }
}
}
