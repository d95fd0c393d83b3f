using UnityEngine;

namespace Nordatia
{
    public class RotateWheel : MonoBehaviour
    {
        public bool isMainBoy = false;

        Transform myTransform;

        // Start is called before the first frame update
        void Start()
        {
            myTransform = transform;
        }

        // Update is called once per frame
        void Update()
        {
            // The main wheel adds 50 to speed, so it spins even at speed 0: (0+50)*2.5 = 125
            // degrees/s.
            if(isMainBoy)
            myTransform.Rotate(myTransform.right, (PlayerController.playerController.mSpeed + 50f) * 2.50f * Time.deltaTime, Space.World);
            else
                myTransform.Rotate(myTransform.right, (PlayerController.playerController.mSpeed ) * 9.15f * Time.deltaTime, Space.World);


        }
    }
}
