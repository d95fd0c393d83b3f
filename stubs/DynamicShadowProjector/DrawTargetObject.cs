// Stand-in for Dynamic Shadow Projector: the DrawTargetObject component holding its target.
using UnityEngine;

namespace DynamicShadowProjector
{
    /// <summary>Holds the object whose shadow would be drawn; nothing is drawn here.</summary>
    public class DrawTargetObject : MonoBehaviour
    {
        public Transform target;
    }
}
