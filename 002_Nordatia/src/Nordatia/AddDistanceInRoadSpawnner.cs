using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// All Unity message methods here have empty bodies, so this component has no effect.
    /// </summary>
    public class AddDistanceInRoadSpawnner : MonoBehaviour
    {
        private void OnEnable()
        {
           
          
        }
        void Start()
        {
      
        }

        // Update is called once per frame
        void Update()
        {
         
        }
    }
}
