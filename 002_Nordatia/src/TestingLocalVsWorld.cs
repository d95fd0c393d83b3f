using UnityEngine;

public class TestingLocalVsWorld : MonoBehaviour
{
    public Transform me, child;
    void Start()
    {
        // The last two values match only when child's parent is this transform.
        Debug.Log(me.position + " " + child.position + " " + transform.TransformPoint(child.localPosition));
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
