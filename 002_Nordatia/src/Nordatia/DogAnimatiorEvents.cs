/*
 * Relays an animation event: DoneJump ends the run through PlayerController's GameOverByDog.
 */
namespace Nordatia
{
    using UnityEngine;

    public class DogAnimatiorEvents : MonoBehaviour {
    	public void DoneJump (){
    		PlayerController.playerController.GameOverByDog();
    	}

    }
}
