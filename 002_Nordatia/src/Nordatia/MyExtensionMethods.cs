/*
 * Unity helpers: a delayed action run by a coroutine, a particle emission rate setter, and a pure
 * torque applied as two opposite forces, built on a vector orthogonalization step.
 */
using System.Collections;
using UnityEngine;


namespace Nordatia
{
    public static class MyExtensionMethods
    {
        /// <summary>
        /// The delay uses WaitForSeconds, so it follows Time.timeScale and does not elapse while
        /// the scale is 0; the returned Coroutine can be passed to StopCoroutine.
        /// </summary>
        public static Coroutine Invoke(this MonoBehaviour monoBehaviour, System.Action action, float time)
        {
            return monoBehaviour.StartCoroutine(InvokeImpl(action, time));
        }

        public static void SetEmissionRate(this ParticleSystem particleSystem, float rate)
        {
            ParticleSystem.EmissionModule emission = particleSystem.emission;
            emission.rateOverTime = rate;
        }

        static IEnumerator InvokeImpl(System.Action action, float time)
        {
            yield return new WaitForSeconds(time);
            action();
        }

        /// <summary>
        /// Returns cross(normalize(cross(vector1, vector2)), vector2): a vector perpendicular to
        /// vector2 with the same length as vector2, or zero when the two inputs are parallel.
        /// </summary>
        public static Vector3 OrthoNormalize(Vector3 vector1, Vector3 vector2)
        {
            vector1.Normalize();

            Vector3 vector3 = Vector3.Cross(vector1, vector2);
            vector3.Normalize();
            vector2 = Vector3.Cross(vector3, vector2);

            return vector2;
        }

        public static void AddTorqueAtPosition(this Rigidbody thisRigidbody, Vector3 torque, Vector3 position)
        {
            Vector3 torqueNormal = torque.normalized;
            Vector3 arbitraryAxis = new Vector3(1.0f, 0.0f, 0.0f);

            // A torque along plus or minus X would be parallel to the helper axis and give a zero
            // lever arm, so Y is used instead.
            if ((torqueNormal - arbitraryAxis).sqrMagnitude < float.Epsilon || (torqueNormal + arbitraryAxis).sqrMagnitude < float.Epsilon)
            {
                arbitraryAxis = new Vector3(0.0f, 1.0f, 0.0f);
            }

            // The lever arm must be perpendicular to the torque axis.
            Vector3 normal = OrthoNormalize(arbitraryAxis, torqueNormal);
            // Equal and opposite forces at position plus and minus the unit arm cancel as a net
            // force, and their moments sum to 2·arm×(0.5·torque×arm), which equals the torque. For
            // example, a torque of (0,0,1) gives an arm of (-1,0,0).
            Vector3 impulse = Vector3.Cross(0.5f * torque, normal);
            thisRigidbody.AddForceAtPosition(impulse, position + normal);
            thisRigidbody.AddForceAtPosition(-impulse, position - normal);

        }

    }
}
