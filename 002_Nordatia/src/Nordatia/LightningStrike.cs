/// <summary>
/// Attach this to any gameObject which has a LineRender attached to it
/// </summary>
using MovementEffects;
using System.Collections;
using UnityEngine;

namespace Nordatia
{
    public class LightningStrike : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the last instance to wake is the one reachable through this field.
        /// </summary>
        public static LightningStrike lightningStrike;
        public LineRenderer lightning;
        public GameObject hitGLow;
        public GameObject StartGlow;
        public AudioSource myAudioSoruce;

        public GameObject secondHit;
        public Transform secondHitTrans;

        void Awake()
        {
            lightningStrike = this;
        }

        public void PlayyElectric(bool isStarted)
        {
            // Runs on the MovementEffects Timing scheduler rather than StartCoroutine.
            Timing.RunCoroutine(lightStri(isStarted));
        }


        private System.Collections.Generic.IEnumerator<float> lightStri(bool isStarted)
        {

            int duration = 1;
            // Each strike lasts one second of Time.time. Time.time is scaled, so while timeScale
            // is 0 the loop below never ends.
            float time = Time.time + duration;
            float x = 0;

            x = RandomNumber.provideRnd(-5f, 5f);

            myAudioSoruce.Play();
            hitGLow.SetActive(true);

            // The player position is re-read every frame, so the bolt follows the player: the base
            // is at the player and the top 30 units straight above.
            while (time > Time.time)
            {
                lightning.SetPosition(1, new Vector3(PlayerController.playerController.myTransform.position.x
                    ,  PlayerController.playerController.myTransform.position.y+30f
                    , PlayerController.playerController.myTransform.position.z));
                lightning.SetPosition(0, new Vector3(PlayerController.playerController.myTransform.position.x, PlayerController.playerController.myTransform.position.y, PlayerController.playerController.myTransform.position.z));
                yield return 0;
            }

            // Collapsing both points to the origin gives a zero-length line, which hides the bolt
            // during the 0.2-second gap.
            lightning.SetPosition(0, new Vector3(0, 0, 0));
            lightning.SetPosition(1, new Vector3(0, 0, 0));
            yield return Timing.WaitForSeconds(.2f);
            // With isStarted false only the first strike plays. With true, two more slanted
            // strikes follow.
            if (isStarted == false)
                yield break;


            x = RandomNumber.provideRnd(-10f, -5f);
            time = Time.time + duration;
            // Stopping first makes Play restart the clip from its beginning for this strike.
            if(myAudioSoruce.isPlaying)
                myAudioSoruce .Stop();
            myAudioSoruce.Play();

            secondHit.SetActive(true);

            // randX is the top's offset from the player x: x 3 with offset -2 gives a top at 1.
            float randX = RandomNumber.provideRnd(-10f, 10f);
            // Pushes the top forward by 10 to 40 units. Example: player at (2, 0, 5) with randX -3
            // and randZ 20 puts the top at (-1, 30, 25).
            float randZ = RandomNumber.provideRnd(10f, 40f);

            while (time > Time.time)
            {
                lightning.SetPosition(1, new Vector3(PlayerController.playerController.myTransform.position.x + randX
                    , PlayerController.playerController.myTransform.position.y + 30f
                    , PlayerController.playerController.myTransform.position.z + randZ));
                lightning.SetPosition(0, new Vector3(PlayerController.playerController.myTransform.position.x, PlayerController.playerController.myTransform.position.y, PlayerController.playerController.myTransform.position.z));
                yield return 0;
            }


            // The sound restarts again as the second strike ends, so it carries into the third.
            if (myAudioSoruce.isPlaying)
                myAudioSoruce.Stop();
            myAudioSoruce .Play();

            secondHit.SetActive(false);


            lightning.SetPosition(0, new Vector3(0, 0, 0));
            lightning.SetPosition(1, new Vector3(0, 0, 0));
            yield return Timing.WaitForSeconds(.2f);

            x = RandomNumber.provideRnd(5f, 10f);
            time = Time.time + duration;

            secondHit.SetActive(true);

            // The third strike spreads less sideways (±7) and starts its forward offset nearer, at
            // 5.
            randX = RandomNumber.provideRnd(-7f, 7f);
            randZ = RandomNumber.provideRnd(5f, 40f);
            

            while (time > Time.time)
            {
                lightning.SetPosition(1, new Vector3(PlayerController.playerController.myTransform.position.x + randX
                    , PlayerController.playerController.myTransform.position.y + 30f
                    , PlayerController.playerController.myTransform.position.z+ randZ));
                lightning.SetPosition(0, new Vector3(PlayerController.playerController.myTransform.position.x, PlayerController.playerController.myTransform.position.y, PlayerController.playerController.myTransform.position.z));
                yield return 0;
            }

            // The line is collapsed again and secondHit hidden, so nothing remains drawn after the
            // sequence.
            lightning.SetPosition(0, new Vector3(0, 0, 0));
            lightning.SetPosition(1, new Vector3(0, 0, 0));
     
            secondHit.SetActive(false);
        }
    }
}
