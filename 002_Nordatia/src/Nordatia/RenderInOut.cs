/*
 * Runs a render view: enabling it switches music with TransToDialogsSNap(true) and routes the back
 * press to ExitRender. ExitRender plays the exit trigger, shows the home button and restores the
 * music, map button, back handling and map focus.
 */
using UnityEngine;

namespace Nordatia
{
    public class RenderInOut : MonoBehaviour
    {
        public Animator myAnimator;
        public GameObject homeButton;
        public GameObject thisGameObj;
        /// <summary>
        /// Hashed once per instance; it must match the Animator's trigger name.
        /// </summary>
        int exit = Animator.StringToHash("exit");
        public void ExitRender()
        {
            myAnimator.SetTrigger(exit);
            homeButton.SetActive(true);
            MainmenuMusic.mainmenuMusic.TransToDialogsSNap(false);
            PersistentUI.persistentUI.EnableMapInstaBone();
            AnimationHandlerMainMenu.animationHandlerMainMenu.FillBackWithExit();
            MapScroll.mapScroll.SetMapTOFocusPoint();

        }
        void OnEnable()
        {
            PersistentUI.persistentUI.EnableOrDisableInstamapBtn();
            MainmenuMusic.mainmenuMusic.TransToDialogsSNap(true);
            AnimationHandlerMainMenu.animationHandlerMainMenu.backPress = ExitRender;
        }
    }
}
