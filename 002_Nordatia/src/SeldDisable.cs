/*
 * Deactivates its GameObject 0.7 seconds after each enable, using a wait obtained from
 * Yielders.Get.
 */
using UnityEngine;
using System.Collections;

public class SeldDisable : MonoBehaviour
{
    GameObject myObj;

    void OnEnable()
    {
        StartCoroutine(disableMe());
    }
    private void Awake()
    {
        myObj = gameObject;
    }

    IEnumerator disableMe()
    {
        yield return Yielders.Get(0.7f);
        myObj.SetActive(false);
    }
}
