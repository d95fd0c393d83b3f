using UnityEngine;

/// <summary>
/// Unity calls Start and Update by name even though both are private.
/// </summary>
public class KTMAnimator : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
    }

    void resetFOV()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
