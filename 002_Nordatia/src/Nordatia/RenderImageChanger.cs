/*
 * On enable, shows the render sprite for the saved selected level and passes that sprite to the
 * persistent RenderImageSelected holder.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Nordatia
{
    public class RenderImageChanger : MonoBehaviour
    {

        public List<Sprite> allRenderImages;
        public Image renderImage;
        public AllParcelSetter AllParcels;
        private string ParcelsPath = "All Renders";

        void ShowUpRender(int levelName)
        {

        }
        void OnEnable()
        {
            // selectedLevel is one-based, so level 1 reads index 0.
            int levelIndex = SaveDataController.GetSaveData().selectedLevel - 1;
            renderImage.sprite = allRenderImages[levelIndex];
            RenderImageSelected.renderImageSelected.selectedRenderSprite = allRenderImages[levelIndex];
        }
    }
}
