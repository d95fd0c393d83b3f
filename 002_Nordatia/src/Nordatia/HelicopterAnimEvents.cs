/*
 * Relays the helicopter Animator's animation events to the HelicopterController singleton; the
 * exit-finished event also allows the next spawn before resetting.
 */
using UnityEngine;
using Nordatia;

namespace Nordatia
{
public class HelicopterAnimEvents : MonoBehaviour
{

    public void introFinish()
    {
       
        HelicopterController.Helicopter.introFinish();
    }
    public void enterIdle()
    {
        HelicopterController.Helicopter.enterIdl();
       
    }
    public void finishHeli()
    {
        HelicopterFeature.heliLevel.toSpawnHeli = true;
        HelicopterController.Helicopter.resetMe();      
    }

}
}
