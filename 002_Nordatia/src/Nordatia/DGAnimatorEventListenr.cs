/*
 * Shows a car's skid mark on request. SpawnSkid records a request and starts a MEC coroutine only
 * if no loop is running; later calls just re-arm the request. The loop lasts until the car
 * explodes, after which SpawnSkid does nothing until OnDisable clears the running flag.
 */
namespace Nordatia
{
    using MovementEffects;
    using System.Collections.Generic;
    using UnityEngine;

    public class DGAnimatorEventListenr : MonoBehaviour {
	    public GameObject SkidMark;
	
	    [SerializeField]
	    private CarController carCOntroller;

	    public AudioSource myAudioSOurce;
	
	    CoroutineHandle animListenerCorou;
	
	    bool isRunningCoroutin;
	
	    bool activateMarks;
	
	    public void SpawnSkid(){
		    if (!isRunningCoroutin){
			    isRunningCoroutin = true;
			    activateMarks = true;
			    animListenerCorou = Timing.RunCoroutine(DrivingGirlGOneCrazy());
		    }
		    else{
			    activateMarks = true;
		    }
	    }
    	
	    void OnEnable () {
		
	    }

	    private void BackGroundMusicManager_changeDrivignGirlMusic(int obj)
	    {
	    }

	    void OnDisable(){
		    Timing.KillCoroutines(animListenerCorou);
		    // The loop is gone, so the next SpawnSkid of this pooled car starts a new one.
		    isRunningCoroutin = false;
	    }
	
	    IEnumerator<float> DrivingGirlGOneCrazy(){
		    while(!carCOntroller.isExploded){
			    // Each request shows the mark for one clip length, hides it, then waits 2.2 s
			    // before another can be served.
			    if (activateMarks && !SkidMark.activeInHierarchy){
				    // The sound is skipped while the player's isTransformerGoing is set, but the
				    // mark still shows.
				    if (!PlayerController.playerController.isTransformerGoing){
					    myAudioSOurce.Play();
				    }
				    SkidMark.SetActive(true);
				    // This request is used up; the next SpawnSkid asks for another skid.
				    activateMarks = false;
				    yield return Timing.WaitForSeconds(myAudioSOurce.clip.length);
				    if (myAudioSOurce.isPlaying){
					    myAudioSOurce.Stop();
				    }
				    SkidMark.SetActive(false);
				    yield return Timing.WaitForSeconds(2.2f);
			    }
			
			    yield return 0;
		    }
	    }
    }
}
