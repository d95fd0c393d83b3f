/*
 * Keeps a single play-time counter that survives scene loads. The first instance persists, and any
 * later duplicate destroys its own GameObject. Start seeds the total from saved data, and Update
 * adds each frame's delta time.
 */
using UnityEngine;

namespace Nordatia
{
    public class TotalGameTime : MonoBehaviour
    {
        public static TotalGameTime totalGameTime;
        public double TotalGamePlayTime;
        public double lastSessionTime;
        public const string LastSessions = "LastSessions";
        void Awake()
        {
            if (totalGameTime == null)
            {
                totalGameTime = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
            // This still runs for a duplicate, because Destroy only takes effect after the frame.
            // A missing key reads as 0.
            lastSessionTime = PlayerPrefs.GetFloat(LastSessions);
        }
        void Start()
        {
            TotalGamePlayTime = SaveDataController.saveDataPersistent.totalGameTime;
        }
        // Update is called once per frame
        void Update()
        {
            TotalGamePlayTime += Time.deltaTime;
        }
    }
}
