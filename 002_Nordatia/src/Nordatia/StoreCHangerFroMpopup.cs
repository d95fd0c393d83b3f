using UnityEngine;
using UnityEngine.UI;
namespace Nordatia
{
    /// <summary>
    /// Store popup that toggles colour variants for three characters. The pick is stored as
    /// ChoosePlayer 0–5.
    /// </summary>
    public class StoreCHangerFroMpopup : MonoBehaviour
    {

        public Image mainBoyRenderBlac, mainBoyRenderBrown, blackBoyRnederBlue, blackBoyRenderBlack;
        /// <summary>
        /// All flags start false, so the first toggle switches to the true variant.
        /// </summary>
        bool mainBoy, blackBoy, girl;  // false brown and true Black

        public Image girlBlack, gitlRed;
        public Text girlNoCLothsTex;
        /// <summary>
        /// Stored values: mainBoy true 0, false 1; blackBoy true 2, false 3; girl true 4, false 5.
        /// </summary>
        public void selectBoy()
        {
            if (mainBoy)
            {
                SaveDataController.SetPlayerPrefValue("ChoosePlayer", 0);
            }
            else
            {
                SaveDataController.SetPlayerPrefValue("ChoosePlayer", 1);
            }
        }

        public void selectBlackBoy()
        {
            if (blackBoy)
            {
                StoreManager.ChooseRider(2);
            }
            else
            {
                StoreManager.ChooseRider(3);
            }
        }

        public void selectGirl()
        {
            if (girl)
            {
                StoreManager.ChooseRider(4);
            }
            else
            {
                StoreManager.ChooseRider(5);
            }
        }

        /// <summary>
        /// Flips the flag, then refreshes the images. Before the first toggle, the look comes from
        /// the scene as set up.
        /// </summary>
        public void changeMainBoy()
        {
            if (mainBoy)
            {
                mainBoy = false;
                setMainBoy();
               
            }
            else
            {
                mainBoy = true;
                setMainBoy();
                
            }
        }

        void setMainBoy()
        {

            if (mainBoy)
            {
                mainBoyRenderBlac.enabled = true;
                mainBoyRenderBrown.enabled = false;
                
            }
            else
            {
                mainBoyRenderBlac.enabled = false;
                mainBoyRenderBrown.enabled = true;
            }
        }

        public void changeGirl()
        {
            if (girl)
            {
                girl = false;
                setGirl();

            }
            else
            {
                girl = true;
                setGirl();

            }
        }

        /// <summary>
        /// True shows only the text. False shows only the red image. girlBlack stays hidden either
        /// way.
        /// </summary>
        void setGirl()
        {
            if (girl)
            {
                girlNoCLothsTex.enabled = true;
                gitlRed.enabled = false;
                girlBlack.enabled = false; 
            }
            else
            {
                girlNoCLothsTex.enabled = false;
                girlBlack.enabled = false;
                gitlRed.enabled = true;
            }
        }

        public void changeBlackBoy()
        {
            if (blackBoy)
            {
                blackBoy = false;
                setBlackBoy();

            }
            else
            {
                blackBoy = true;
                setBlackBoy();

            }
        }

        void setBlackBoy()
        {

            if (blackBoy)
            {
                blackBoyRenderBlack.enabled = true;
                blackBoyRnederBlue.enabled = false;
                
            }
            else
            {
                blackBoyRenderBlack.enabled = false;
                blackBoyRnederBlue.enabled = true;

            }
        }
    }
}
