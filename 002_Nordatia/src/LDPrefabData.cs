using UnityEngine;

/// <summary>
/// Component with no fields, and its Start and Update are empty.
/// </summary>
public class LDPrefabData : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
