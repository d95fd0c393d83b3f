/*
 * Serializable group of six Vector3 rotation fields, three bike and three transformer entries.
 */
using UnityEngine;

namespace Nordatia
{
    [System.Serializable]
    public class PackageRotations
    {
        public Vector3 mainBikeRotation, ktmBikeRotation, bullBikeRotation;

        public Vector3 mainBoyTransformerRotation, ktmBikeTransomerRotation, bulLTrnasformerRotation;

    }
}
