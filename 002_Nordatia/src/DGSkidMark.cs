using UnityEngine;

/// <summary>
/// Has no behaviour of its own; it can only serve as a marker component on an object.
/// </summary>
public class DGSkidMark : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
