/*
 * Loads the scene named in sceneName additively as soon as this object wakes, keeping the current
 * scene loaded. It publishes itself through a static field and sets isLoadMe in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Nordatia
{
    public class LoadSceneAsyncHold : MonoBehaviour
    {
        public static LoadSceneAsyncHold loadsSyncHold;
        public static bool isLoadMe;
        public string sceneName;
        public bool allowLoading;

        private void Awake()
        {
            loadsSyncHold = this;
            AsyncLoadStoreUI();
        }

        void Start()
        {
            isLoadMe = true;
        }

        void AsyncLoadStoreUI()
        {
            SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
        }

        public void LoadStoreUI()
        {
            allowLoading = true;
        }
    }
}
