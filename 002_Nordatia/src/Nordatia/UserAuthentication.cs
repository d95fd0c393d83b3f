/*
 * Declares an empty MonoBehaviour that has no members of its own.
 */
using Firebase;
using UnityEngine;
namespace Nordatia
{
    public class UserAuthentication : MonoBehaviour
    {
    }
}
