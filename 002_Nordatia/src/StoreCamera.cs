using UnityEngine;
using System.Collections;

/// <summary>
/// Store camera that glides between bike waypoints.
/// </summary>
public class StoreCamera : MonoBehaviour {

	public static StoreCamera storeCamera;
	Transform myTransform;
	public Transform[] CamWayPoints;
	bool isCoroutineGoing;
	// Use this for initialization
	void Awake () {
		storeCamera = this;
		myTransform = transform;
	}
	
	
	/// <summary>
	/// A new move stops every coroutine on this behaviour, then glides from the camera's current
	/// pose.
	/// </summary>
	public void GoToNextBike(int bikeNumber)
	{
		if(isCoroutineGoing)
		{
			isCoroutineGoing = false;
			StopAllCoroutines();
		}
		StartCoroutine(GoToWayPoint(bikeNumber));
	}
	/// <summary>
	/// Jumps straight to the waypoint with no glide.
	/// </summary>
	public void OnStartRun(int bikeNumber)
	{
		Vector3 endPos = CamWayPoints[bikeNumber].position;
		Quaternion endRot = CamWayPoints[bikeNumber].rotation;
		myTransform.position = endPos;
		myTransform.rotation = endRot;
	}
	IEnumerator GoToWayPoint(int bikeNumber)
	{
		
		float lerpDuration = 1;
		float currentTime = 0;
		float elapsedTime = 0;
		
		isCoroutineGoing = true;
		Vector3 FInalPosition = CamWayPoints[bikeNumber].position;
		Vector3 currentPositon = myTransform.position;
		Quaternion finalRotation = CamWayPoints[bikeNumber].rotation;
		Quaternion currentRotation = myTransform.rotation;
		// Ends when t is exactly 1. elapsedTime is clamped to lerpDuration, so t becomes 1/1 on
		// the frame after one second passes.
		while (currentTime != 1)
		{
			currentTime = elapsedTime / lerpDuration;
			myTransform.position = Vector3.Lerp(currentPositon,FInalPosition,currentTime);
			
			myTransform.rotation = Quaternion.Lerp(currentRotation,finalRotation,currentTime);
			elapsedTime += Time.deltaTime;
			if(elapsedTime > lerpDuration)
			{
				elapsedTime = lerpDuration;
			}
			// Waits one frame.
			yield return 0;
		}
		isCoroutineGoing = false;
	}
}
