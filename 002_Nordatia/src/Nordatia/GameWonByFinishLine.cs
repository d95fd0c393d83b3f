/*
 * Receives trigger-enter events but takes no action on them.
 */
using UnityEngine;

namespace Nordatia
{
public class GameWonByFinishLine : MonoBehaviour
{
    public void OnTriggerEnter(Collider other)
    {
        
    }
}
}
