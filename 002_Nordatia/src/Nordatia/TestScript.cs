using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// Debug override for the level to play: any value other than -1 replaces the saved level in
    /// LevelDataLoader and LevelManager. Must wake before LevelDataLoader.
    /// </summary>
    public class TestScript : MonoBehaviour
    {
        public static TestScript testSript;
        public int whichLevelToLoad = -1;

        void Awake()
        {
            testSript = this;
        }
    }
}
