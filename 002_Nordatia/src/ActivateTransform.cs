/*
 * Sets the assigned animator's toTrans bool to true when ActivateTransfrom runs; Start and Update
 * do nothing.
 */
using UnityEngine;
using Nordatia;
public class ActivateTransform : MonoBehaviour {
    public Animator transformActivate;
    public void ActivateTransfrom()
    {
        transformActivate.SetBool("toTrans", true); 
    }
    void Start()
    {
   
    }

    void Update()
    {
        
    }
}
