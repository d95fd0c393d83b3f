/*
 * Drives a day/night toggle and its label from a float stored under isNight in PlayerPrefs. Start
 * picks night when the key is missing or equals 1, and day for any other value. ModeSetter sends
 * the toggle's value to the same two methods, and each of them sets the toggle, the label text and
 * the stored value together.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine.VFX;

public class ToggleOfDayNight : MonoBehaviour
{
    public Toggle myDayNightToggle;
    public Text label;
    void Start()
    {
        if (!PlayerPrefs.HasKey("isNight"))
        {
            nightMode();
        }
        else
        {
            // Any stored value other than exactly 1 falls through to day mode.
            if (PlayerPrefs.GetFloat("isNight") == 1)
            {
                nightMode();
            }
            else
            {
                dayMode();
            }
        }
    }
    public void ModeSetter(bool mode)
    {
        if (mode)
        {
            nightMode(); //Night Mode Activate
        }
        else
        {
            dayMode(); // dayMode
        }
    }
    public void dayMode()
    {
        myDayNightToggle.isOn = false;
        label.text = "Day";
        PlayerPrefs.SetFloat("isNight", 0);
    }
    public void nightMode()
    {
        myDayNightToggle.isOn = true;
        label.text = "Night";
        PlayerPrefs.SetFloat("isNight", 1);

    }
    // Update is called once per frame
    void Update()
    {

    }
}
