using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// Sits on the map camera and moves it up or down the map to the selected level's button.
    /// </summary>
    public class MapScroll : MonoBehaviour
    {
        public static MapScroll mapScroll;

        void Awake()
        {
            mapScroll = this;
        }

        void Start()
        {
            SetMapTOFocusPoint();
        }

        public void SetMapTOFocusPoint()
        {
            int level = SaveDataController.GetSaveData().selectedLevel;
            foreach (ButtonBehaviour button in FindObjectsOfType<ButtonBehaviour>())
            {
                if (button.thisLevel == level)
                {
                    Vector3 point = button.GetwayPoint().position;
                    transform.position = new Vector3(transform.position.x, point.y, transform.position.z);
                }
            }
        }
    }
}
