using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Loads build index 1 in the background. It replaces this scene when it finishes.
		SceneManager.LoadSceneAsync(1);
	}
}
