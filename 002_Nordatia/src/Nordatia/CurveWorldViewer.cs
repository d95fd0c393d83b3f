/*
 * Periodically re-bends a curved-world controller. Start launches the endless CurveCHanger loop.
 * That loop picks a bend preset, runs StraightCurve for it and waits for it to finish, then idles
 * 8 to 12 seconds and picks a different preset. Each StraightCurve step pushes the curvature
 * transform 330 units forward, eases the shared x and y bend values toward the preset, then brings
 * the transform back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VacuumShaders.CurvedWorld;
using MovementEffects;

namespace Nordatia
{
public class CurveWorldViewer : MonoBehaviour
{
    public CurvedWorld_Controller cwc;
    public Transform curvature;
    /// <summary>
    /// Current bend values, kept between steps so each ease starts from the previous preset rather
    /// than from zero.
    /// </summary>
    float x = 0;
    float y = 0;

    /// <summary>
    /// Index of the active preset; CurveCHanger switches on it and passes it to randomIntExcept as
    /// the value to avoid next time.
    /// </summary>
    int tempLast;
    void Start()
    {
        tempLast = RandomNumber.randomIntExcept(0, 6, tempLast);
        curveChangerRoutine = Timing.RunCoroutine(CurveCHanger());
    }
    CoroutineHandle bendStepRoutine;
    CoroutineHandle curveChangerRoutine;

    private void OnDisable()
    {
        // Only the current bend step is stopped here; the CurveCHanger loop is stopped at destroy.
        Timing.KillCoroutines(bendStepRoutine);
    }

    private void OnDestroy()
    {
        Timing.KillCoroutines(curveChangerRoutine);
    }

    IEnumerator<float> CurveCHanger()
    {
        // The loop sets its own starting preset here, replacing the value chosen in Start.
        tempLast = RandomNumber.provideRnd(1, 6);
        while (true)
        {
            int lastCurve = tempLast;

            switch (tempLast)
            {
                
                case 0:
                    bendStepRoutine = Timing.RunCoroutine(StraightCurve(0, 0f));
                    yield return Timing.WaitUntilDone(bendStepRoutine);
                    break;
                case 1:
                    bendStepRoutine = Timing.RunCoroutine(StraightCurve(-0.4f, 0f));
                    yield return Timing.WaitUntilDone(bendStepRoutine);
                    break;
                case 2:
                    bendStepRoutine = Timing.RunCoroutine(StraightCurve(0, 0.38f));
                    yield return Timing.WaitUntilDone(bendStepRoutine);
                    break;
                case 3:
                    bendStepRoutine = Timing.RunCoroutine(StraightCurve(-0.34f, 0.6f));
                    yield return Timing.WaitUntilDone(bendStepRoutine);
                    break;
                case 4:
                    bendStepRoutine = Timing.RunCoroutine(StraightCurve(0, -0.38f));
                    yield return Timing.WaitUntilDone(bendStepRoutine);
                    break;
                case 5:
                    bendStepRoutine = Timing.RunCoroutine(StraightCurve(-0.34f, -0.6f));
                    yield return Timing.WaitUntilDone(bendStepRoutine);
                    break;
            }

            // The wait comes only after the bend step has finished, so the 8 to 12 second pause
            // counts from the end of the transition.
            yield return Timing.WaitForSeconds(RandomNumber.provideRnd(8f, 12f));
            tempLast = RandomNumber.randomIntExcept(1, 6, tempLast);
        }
    }
    /// <summary>
    /// Three timed phases of 2.5 s, 2 s and 4 s, about 8.5 s in all before CurveCHanger resumes.
    /// </summary>
    IEnumerator<float> StraightCurve(float xTarget, float yTarget, bool isStraig = false)
    {
        float duration = 2.5f;
        float elapsedTIme = 0;
        float currentTIme = 0;

        Vector3 tempPos = curvature.localPosition;
        Vector3 targetPos = tempPos + Vector3.forward * 330;

        // Ends once elapsed time is clamped to duration, because duration divided by itself is
        // exactly 1f; the frame that reaches 1 is still applied before the loop exits.
        while (currentTIme != 1f)
        {
            currentTIme = elapsedTIme / duration;

            curvature.localPosition = Vector3.Lerp(tempPos, targetPos, currentTIme);
            

            elapsedTIme += Time.deltaTime;
            if (elapsedTIme > duration)
            {
                elapsedTIme = duration;

                
            }
            yield return 0;
        }



        duration = 2f;
        elapsedTIme = 0;
        currentTIme = 0;

        

        while (currentTIme != 1f)
        {
            currentTIme = elapsedTIme / duration;

            // Lerping from the already-moved x toward the target with a growing t eases out: at t
            // 0.5 half the remaining gap closes, and at t 1 x equals xTarget exactly.
            x = Mathf.Lerp(x, xTarget, currentTIme);
            y = Mathf.Lerp(y, yTarget, currentTIme);
            cwc._V_CW_Bend_X = x;
            cwc._V_CW_Bend_Y = y;

            elapsedTIme += Time.deltaTime;
            if (elapsedTIme > duration)
            {
                elapsedTIme = duration;
            }
            yield return 0;
        }

        duration = 4;
        elapsedTIme = 0;
        currentTIme = 0;
        while (currentTIme != 1f)
        {
            currentTIme = elapsedTIme / duration;

            curvature.localPosition = Vector3.Lerp(targetPos, tempPos, currentTIme);

            elapsedTIme += Time.deltaTime;
            if (elapsedTIme > duration)
            {
                elapsedTIme = duration;
            }
            yield return 0;
        }
    }
    void Update()
    {
    }
}
}
