/*
 * Copies the sprite chosen in RenderImageSelected onto this object's Image at Start, and leaves it
 * unchanged when no RenderImageSelected instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Nordatia
{
public class InGameRenderImageSetter : MonoBehaviour
{
    public Image renderImager;
    private void Awake()
    {
        renderImager = GetComponent<Image>();
    }
    void Start()
    {
        if(RenderImageSelected.renderImageSelected != null)
        {
            renderImager.sprite = RenderImageSelected.renderImageSelected.selectedRenderSprite;
        }
        
    }
    void Update()
    {
    }
}
}
