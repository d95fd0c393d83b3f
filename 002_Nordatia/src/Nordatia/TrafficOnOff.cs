/*
 * Keeps four UI toggles in step with integers saved in PlayerPrefs. Start reads each stored value
 * and sets its toggle, and each public handler sets a toggle and writes the matching key. Traffic
 * and street light store 0 for on and 1 for off, while multiple packages and show story store 1
 * for on. Because of this, a key that was never written leaves traffic and street lights on but
 * the other two off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Nordatia
{
    public class TrafficOnOff : MonoBehaviour
    {
        public Toggle toggleOfTraffic;
        public Toggle streetLight;
        public Toggle multiplePackages;
        public Toggle showStory;
        public void ShowStory(bool isEnableIt)
        {
            //this function get callled by ingame UI to on and off Toggle
            if (isEnableIt)
            {
                showStory.isOn = true;
                PlayerPrefs.SetInt("isShowStory", 1);
            }
            else
            {

                showStory.isOn = false;
                PlayerPrefs.SetInt("isShowStory", 0);
            }
        }
        public void ChangeValue(bool isEnableIt)
        {
            //this function get callled by ingame UI to on and off Toggle
            if (isEnableIt)
            {
                toggleOfTraffic.isOn = true;
                // The encoding is inverted: 0 means traffic is on, which matches the == 0 test in
                // Start.
                PlayerPrefs.SetInt("isActivateTraffic", 0);
            }
            else
            {

                toggleOfTraffic.isOn = false;
                PlayerPrefs.SetInt("isActivateTraffic", 1);
            }
        }
        public void ChangeStrseetLight(bool isEsanableIt)
        {
            if (isEsanableIt)
            {
                streetLight.isOn = true;
                // This uses the same inverted encoding as traffic, so 0 means the lights are on.
                PlayerPrefs.SetInt("isStreetLight", 0);
            }
            else
            {
                streetLight.isOn = false;
                PlayerPrefs.SetInt("isStreetLight", 1);
            }
        }
        public void HaveMultiplePackages(bool isEnablesIt)
        {
            if (isEnablesIt)
            {
                multiplePackages.isOn = true;
                // Here 1 means on, unlike the traffic and street light keys.
                PlayerPrefs.SetInt("isMultiPackage", 1);
            }
            else
            {
                multiplePackages.isOn = false;
                PlayerPrefs.SetInt("isMultiPackage", 0);
            }
        }
        void Start()
        {
            // GetInt returns 0 for a missing key, so on a first run this shows traffic as on.
            if (PlayerPrefs.GetInt("isActivateTraffic") == 0)
            {
                toggleOfTraffic.isOn = true;
            }
            else
            {
                toggleOfTraffic.isOn = false;
            }

            // A missing key reads as 0, so multiple packages start off.
            if (PlayerPrefs.GetInt("isMultiPackage") == 0)
            {
                multiplePackages.isOn = false;
            }
            else
            {
                multiplePackages.isOn = true;
            }
            if (PlayerPrefs.GetInt("isStreetLight") == 0)
            {
                streetLight.isOn = true;
            }
            else
            {
                streetLight.isOn = false;
            }
            // A missing key reads as 0, so the story toggle starts off.
            if (PlayerPrefs.GetInt("isShowStory") == 0)
            {
                showStory.isOn = false;
            }
            else
            {
                showStory.isOn = true;
            }
        }
    }
}
