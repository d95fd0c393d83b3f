using UnityEngine;
using UnityEngine.UI;

namespace Nordatia
{
    /// <summary>
    /// One level button on the map. Its state comes from the level's save record, and it copies
    /// that record into the prefs LevelStarsSetter reads ("Level_n_isLocked" is 1 when the level
    /// is open, "Level_n_Stars"), so both views of the map agree.
    /// </summary>
    public class ButtonBehaviour : MonoBehaviour, IMapButton
    {
        /// <summary>
        /// 1-based level number.
        /// </summary>
        public int thisLevel;
        public Animator myAnimator;
        public MapButtonState state;
        int play = Animator.StringToHash("play");

        void OnEnable()
        {
            ChangeState(SaveDataController.GetSaveData().selectedLevel);
            // A skip on the map unlocks the next level without reloading the scene.
            SkipLevelManager.SkipTheLevelEven += ChangeState;
        }

        void OnDisable()
        {
            SkipLevelManager.SkipTheLevelEven -= ChangeState;
        }

        public void ChangeState(int currentLevel)
        {
            LevelSavedProperties level = SaveDataController.GetGivenLevelData(thisLevel);
            bool isOpen = thisLevel == 1 || !level.isLevelLocked || level.isLevelWon;
            if (!isOpen)
            {
                state = MapButtonState.locked;
            }
            else if (thisLevel == currentLevel)
            {
                state = MapButtonState.focused;
            }
            else
            {
                state = MapButtonState.unLocked;
            }

            SaveData sd = SaveDataController.GetSaveData();
            sd.PlayPrefSaveData[PlayerPrefStorage.LevelShortForm + thisLevel + PlayerPrefStorage.isLocked] = isOpen ? 1 : 0;
            sd.PlayPrefSaveData[PlayerPrefStorage.LevelShortForm + thisLevel + PlayerPrefStorage.Stars] = level.isLevelWon ? level.StarsEarned : 0;

            Button button = GetComponent<Button>();
            if (button)
            {
                button.interactable = isOpen;
            }
            if (state == MapButtonState.focused)
            {
                PlayPlayButonAnim();
            }
        }

        public Transform GetwayPoint()
        {
            return transform;
        }

        public void PlayPlayButonAnim()
        {
            myAnimator.SetTrigger(play);
        }
    }
}
