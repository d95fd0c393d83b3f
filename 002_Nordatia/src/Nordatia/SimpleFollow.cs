/*
 * Keeps a camera rig at a fixed offset from the player and manages a dynamic shadow projector.
 * Start hands the shadow drawer its target, switches the followed target to the player's transform
 * and shifts the shadow and camera-shadow positions per bike. Update then snaps to the player each
 * frame and hides the projector once the game ends or the player crashes, until ActivateShadow
 * shows it again.
 */
using UnityEngine;

namespace Nordatia{
	public class SimpleFollow : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so the last instance to wake is the one reached through this field.
    /// </summary>
    public static SimpleFollow simpleFOllow;
    Transform myTransform;
    public Transform Target;
    public Vector3 offset;
    public Transform cameraShadow,shadowProjector;
    public GameObject[] allCams;
    private int currentCamIndex;
    public DynamicShadowProjector.DrawTargetObject drawTargetShadow;

    private void Awake()
    {
        simpleFOllow = this;
    }

    /// <summary>
    /// Toggles between the first two entries of allCams, so allCams needs at least two.
    /// </summary>
    public void NextCam()
    {
        if (currentCamIndex == 0)
        {
            allCams[1].SetActive(true);
            allCams[0].SetActive(false);
            currentCamIndex = 1;
        }
        else
        {
            allCams[0].SetActive(true);
            allCams[1].SetActive(false);
            currentCamIndex = 0;
        }
    }
    // Use this for initialization
    void Start () {
      myTransform = transform;
      // The shadow drawer gets Target as it was set before the following lines replace it with the
      // player's transform.
      drawTargetShadow.target = Target;
      drawTargetShadow.enabled = true;
        Target = PlayerController.playerController.myTransform;

        if (PlayerController.playerController.myBikeName == BikeName.ktmBike) {
            shadowProjector.localPosition = new Vector3(shadowProjector.localPosition.x,shadowProjector.localPosition.y +1,shadowProjector.localPosition.z);
            cameraShadow.localPosition = new Vector3(3.36f,cameraShadow.localPosition.y+ 1,cameraShadow.localPosition.z);
        }
        else if (PlayerController.playerController.myBikeName == BikeName.bull) {
            cameraShadow.localPosition = new Vector3(cameraShadow.localPosition.x,cameraShadow.localPosition.y,-3.61f);
            shadowProjector.localPosition = new Vector3(0.34f,shadowProjector.localPosition.y,1.1f);
        }
        else {
            shadowProjector.localPosition = new Vector3(0.46f,shadowProjector.localPosition.y,shadowProjector.localPosition.z);
        }
	}
	
	// Update is called once per frame
	void Update () {
        myTransform.position = Target.position + offset;
        if(LevelManager.levelManager.isGameOver() || LevelManager.levelManager.isGameWon() || LevelManager.levelManager.IsPlayerCrash){
            if(shadowProjector.gameObject.activeInHierarchy){
                shadowProjector.gameObject.SetActive(false);
            }
        }
	}


    public void ActivateShadow()
    {
        if (!shadowProjector.gameObject.activeInHierarchy)
        {
            shadowProjector.gameObject.SetActive(true);
        }
    }
}
}
