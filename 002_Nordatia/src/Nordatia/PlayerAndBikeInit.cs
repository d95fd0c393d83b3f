/*
 * Plain data holder that stores, for a player and a bike, a transform, a parent transform, and a
 * position and rotation; no method here reads these fields.
 */
using UnityEngine;

namespace Nordatia
{
    public class PlayerAndBikeInit
    {
        public Transform playerTransform;
        public Transform playerParent;
        public Transform bikeTransform;
        public Transform bikeParent;
        public Vector3 playerLocalPosition, bikeLocalPosition;
        public Quaternion playerLocalRotation, bikeLocalROtation;

        /// <summary>
        /// Arguments come in the order player then bike for transforms, parents, positions and
        /// rotations, and each is copied into the matching field.
        /// </summary>
        public PlayerAndBikeInit(Transform playerTr, Transform playerPare, Transform bikeTran, Transform bikePare, Vector3 playerPosition, Vector3 bikePosition, Quaternion playerRotaio, Quaternion bikeRotat)
        {
            playerTransform = playerTr;
            playerParent = playerPare;
            bikeTransform = bikeTran;
            bikeParent = bikePare;

            playerLocalPosition = playerPosition;
            bikeLocalPosition = bikePosition;

            playerLocalRotation = playerRotaio;
            bikeLocalROtation = bikeRotat;

        }
    }
}
