using UnityEngine;

public class SortingLayerFix : MonoBehaviour {

	public string SortingLayerName = "map_btn";
	public int SortingOrder = 1;

	/// <summary>
	/// A MeshRenderer must be on this object, or these lines throw.
	/// </summary>
	void Awake()
	{
		gameObject.GetComponent<MeshRenderer>().sortingLayerName = SortingLayerName;
		gameObject.GetComponent<MeshRenderer>().sortingOrder = SortingOrder;
	}
	
	// Use this for initialization
	void Start () {
		// Toggling off and on re-runs OnDisable and OnEnable on this object's components.
		gameObject.SetActive(false);
		gameObject.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {

	}
}
