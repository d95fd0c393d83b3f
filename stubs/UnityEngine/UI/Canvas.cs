// Stand-in for Unity's Canvas and CanvasGroup (namespace UnityEngine); they hold values and draw nothing.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        bool m_Interactable = true;

        public float alpha { get; set; } = 1f;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }
}
