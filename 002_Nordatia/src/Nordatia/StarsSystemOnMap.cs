using UnityEngine;

namespace Nordatia
{
    public class StarsSystemOnMap : MonoBehaviour
    {

        public ButtonBehaviour btnBehaviour;
        public GameObject Stars_0, Stars_1, stars_2, stars_3;
        public Animator stars_anim;
        public Animator stars_2_anim;
        public Animator stars_3_anim;
        int stars_anim_int = Animator.StringToHash("rot");

        /// <summary>
        /// Icons are rebuilt from saved data each time the map button is enabled.
        /// </summary>
        void OnEnable()
        {
            if (SaveDataController.GetGivenLevelData(btnBehaviour.thisLevel).isLevelWon)
            {
                // A value outside 0–3 matches no case and leaves the icons as they were.
                switch (SaveDataController.GetGivenLevelData(btnBehaviour.thisLevel).StarsEarned)
                {
                    case 0:
                        Stars_0.SetActive(true);
                        Stars_1.SetActive(false);
                        stars_2.SetActive(false);
                        stars_3.SetActive(false);
                        break;

                    case 1:
                        Stars_0.SetActive(false);
                        Stars_1.SetActive(true);
                        stars_2.SetActive(false);
                        stars_3.SetActive(false);
                        break;

                    case 2:
                        Stars_0.SetActive(false);
                        Stars_1.SetActive(false);
                        stars_2.SetActive(true);
                        stars_3.SetActive(false);
                        break;

                    case 3:
                        Stars_0.SetActive(false);
                        Stars_1.SetActive(false);
                        stars_2.SetActive(false);
                        stars_3.SetActive(true);
                        break;
                }
                // The animation plays only on the button just before the selected level, then the
                // flag is cleared. Example: selectedLevel 5 animates button 4 once.
                if (SaveDataController.GetPlayPrefValue(PlayerPrefStorage.toPlayStarsAnim, 0) == 1)
                {
                    if (SaveDataController.GetSaveData().selectedLevel - 1 == btnBehaviour.thisLevel)
                    {

                        stars_anim.SetTrigger(stars_anim_int);
                        SaveDataController.SetPlayerPrefValue(PlayerPrefStorage.toPlayStarsAnim, 0);
                    }

                }
            }
            else
            {

                // Levels not yet won show no star object at all.
                Stars_0.SetActive(false);
                Stars_1.SetActive(false);
                stars_2.SetActive(false);
                stars_3.SetActive(false);
            }
        }
    }
}
