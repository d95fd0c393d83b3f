using UnityEngine;
using System.Collections;

public class FadeOut : MonoBehaviour {
	public CanvasGroup cg;

	float elapsedTIme;
	float currentTIme;

	public float duration = 4;
	// Use this for initialization
	void Start () {
		StartCoroutine(FadeOutCor());
	}
	
	/// <summary>
	/// alpha is 1 minus the elapsed share of the duration, so the overlay is fully clear after
	/// duration seconds. The loop ends once elapsed time is clamped to duration, making the ratio
	/// exactly 1.
	/// </summary>
	IEnumerator FadeOutCor(){
		while (currentTIme != 1) {
			
			currentTIme = elapsedTIme / duration;
			cg.alpha = 1f - currentTIme;
			
			elapsedTIme +=  Time.deltaTime;
			
			if(elapsedTIme > duration){
				elapsedTIme = duration;
			}
			yield return 0;
		}
	}
}
