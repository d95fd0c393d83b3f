// Stand-in host control (not a Unity API): a tap on a UI object, sent as Unity's event system would.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class HostLoop
    {
        // Sends pointer down, up and click to the enabled handlers on an active object (Button,
        // Toggle, EventTrigger...). Returns false when the object is inactive or has no handler.
        public static bool Click(GameObject target)
        {
            if (target == null || !target.activeInHierarchy) return false;
            PointerEventData data = new PointerEventData(null);
            bool handled = false;
            foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>())
            {
                if (b == null || !b.enabled || !(b is IEventSystemHandler)) continue;
                handled = true;
                (b as IPointerDownHandler)?.OnPointerDown(data);
            }
            foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>())
                if (b != null && b.enabled) (b as IPointerUpHandler)?.OnPointerUp(data);
            foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>())
                if (b != null && b.enabled) (b as IPointerClickHandler)?.OnPointerClick(data);
            return handled;
        }
    }
}
