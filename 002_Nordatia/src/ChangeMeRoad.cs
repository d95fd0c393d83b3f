/*
 * Holds four transform references set in the inspector; Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.VFX;

public class ChangeMeRoad : MonoBehaviour
{
    public Transform mainRoad, rightCOllider, leftCollider, maintrigger;

    void Start()
    {

    }

    void Update()
    {

    }
}
