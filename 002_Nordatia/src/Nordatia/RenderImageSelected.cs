/*
 * Keeps one instance reachable through a static field across scene loads, carrying the chosen
 * render sprite.
 */
using UnityEngine;

namespace Nordatia
{
    public class RenderImageSelected : MonoBehaviour
    {
        public static RenderImageSelected renderImageSelected;
        public Sprite selectedRenderSprite;
        public void Awake()
        {
            if (renderImageSelected == null)
            {
                renderImageSelected = this;
                DontDestroyOnLoad(this);
            }
            else
            {
                // Removes only this duplicate component; its GameObject stays.
                Destroy(this);
            }
        }
    }
}
