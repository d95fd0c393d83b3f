/*
 * Deactivates its GameObject disableAfterX seconds after each enable; disabling it first cancels
 * the pending call.
 */
using UnityEngine;

public class SelfDisableObject : MonoBehaviour
{
    public float disableAfterX;

    void OnEnable()
    {
        Invoke("Disa", disableAfterX);
    }

   

    void OnDisable()
    {
        CancelInvoke();
    }

    void Disa()
    {
        gameObject.SetActive(false);
    }
}
