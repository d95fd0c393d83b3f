/*
 * Serializable group of six Vector3 fields, so Unity saves them inside a component.
 */
using UnityEngine;

namespace Nordatia
{
    [System.Serializable]
    public class PackagePositions
    {
       public Vector3 mainBike, ktmBike, bullBike;

        public Vector3 mainBoyTransform, ktmBikeTransom, bulLTrnasform;

    }
}
