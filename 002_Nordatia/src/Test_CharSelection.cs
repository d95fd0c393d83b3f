/*
 * Runs a rider selection and options screen that keeps its state in PlayerPrefs. SetPlayer shows
 * the rider at playerIndex in both myPlayers and the Players images, saves that rider's code (0, 2
 * or 4), passes the code to StoreManager and then advances playerIndex. The toggle handlers save
 * the dog, heli and reverse flags as 1 or 0, and the street-light pair also updates the
 * disableStreet label and SaveDataController. Ssstart reads the same keys back to set the slider,
 * the toggles and the shown rider, and saves 0 for any of those flags that is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test_CharSelection : MonoBehaviour
{
    /// <summary>
    /// Only indices 0 to 2 are read, here and in Players, so both arrays need at least three
    /// entries.
    /// </summary>
    public GameObject[] myPlayers;


    public Slider speedIcnrease;
    public Text speedIn;

    public Text played;
    public Text won;
    public Text lost;
    /// <summary>
    /// Index that SetPlayer shows on its next call. Ssstart sets it to the rider already shown, so
    /// the first SetPlayer after Ssstart shows that same rider again; after that it stays one ahead
    /// of the shown rider.
    /// </summary>
    int playerIndex;
    public RawImage[] Players;
    public RawImage currentPlayer;
    public Text disableStreet;
    public Toggle myStreetLight;
    public Toggle dogSLider;
    public Toggle heliSlider;
    public Toggle reverseSlider;



    /// <summary>
    /// Shows the value with no number format and saves it under speedVarValue, which Ssstart loads
    /// back into speedIcnrease.
    /// </summary>
    public void setSPeedVar(float val)
    {
        speedIn.text = val.ToString();
        PlayerPrefs.SetFloat("speedVarValue", val);
    }
    void SetStats()
    {
    }
     void Ssstart()
    {
        SetStats();


        // With nothing saved, the slider keeps the value it was given in the scene.
        if (PlayerPrefs.HasKey("speedVarValue"))
        {

            speedIcnrease.value = PlayerPrefs.GetFloat("speedVarValue");
        }

        // The saved code and the shown index differ: code 0 shows index 0, code 2 shows index 1
        // and code 4 index 2, as SetPlayer saves them. A code with no matching branch leaves the
        // objects and playerIndex as they were.
        if (PlayerPrefs.HasKey(PlayerPrefStorage.CurrentPlayerChoosen))
        {
            if (PlayerPrefs.GetInt(PlayerPrefStorage.CurrentPlayerChoosen) == 0)
            {
                myPlayers[0].SetActive(true);
                myPlayers[1].SetActive(false);
                myPlayers[2].SetActive(false);
                playerIndex = 0;

                Players[0].enabled = true;
                Players[1].enabled = false;
                Players[2].enabled = false;
            }
            else if (PlayerPrefs.GetInt(PlayerPrefStorage.CurrentPlayerChoosen) == 2)
            {
                myPlayers[0].SetActive(false);
                myPlayers[1].SetActive(true);
                myPlayers[2].SetActive(false);
                playerIndex = 1;
                Players[0].enabled = false;
                Players[1].enabled = true;
                Players[2].enabled = false;
            }
            else if (PlayerPrefs.GetInt(PlayerPrefStorage.CurrentPlayerChoosen) == 4)
            {
                myPlayers[0].SetActive(false);
                myPlayers[1].SetActive(false);
                myPlayers[2].SetActive(true);
                playerIndex = 2;
                Players[0].enabled = false;
                Players[1].enabled = false;
                Players[2].enabled = true;
            }

        }
        else
        {
            // With no saved rider, the first rider is shown and code 0 is saved; the Players
            // images are not changed here.
            myPlayers[0].SetActive(true);
            myPlayers[1].SetActive(false);
            myPlayers[2].SetActive(false);
            PlayerPrefs.SetInt(PlayerPrefStorage.CurrentPlayerChoosen, 0);
            playerIndex = 0;
        }
        
        // No default is written for this key. When it exists, the matching call saves the same
        // value again and sets the disableStreet label, but myStreetLight itself is left
        // unchanged.
        if(PlayerPrefs.HasKey("isStreetCollider"))
        {
            if(PlayerPrefs.GetInt("isStreetCollider")==1)
            {
                EnableStreetLights();
            }
            else
            {
                DisableStreetLights();
            }
        }


        // Each flag turns its toggle on only for a saved 1; any other saved value turns it off,
        // and a missing key is saved as 0.
        if (PlayerPrefs.HasKey("isReverse"))
        {
            if (PlayerPrefs.GetInt("isReverse") == 1)
            {
                reverseSlider.isOn = true;
            }
            else
            {
                reverseSlider.isOn = false;
            }
        }
        else
        {
            reverseSlider.isOn = false;
            PlayerPrefs.SetInt("isReverse", 0);
        }


        if (PlayerPrefs.HasKey("isHeli"))
        {
            if (PlayerPrefs.GetInt("isHeli") == 1)
            {
                heliSlider.isOn = true;
            }
            else
            {
                heliSlider.isOn = false;
            }
        }
        else
        {
            heliSlider.isOn = false;
            PlayerPrefs.SetInt("isHeli", 0);
        }

        if (PlayerPrefs.HasKey("isDog"))
        {
            if (PlayerPrefs.GetInt("isDog") == 1)
            {
                dogSLider.isOn = true;
            }
            else
            {
                dogSLider.isOn = false;
            }
        }
        else
        {
            dogSLider.isOn = false;
            PlayerPrefs.SetInt("isDog", 0);
        }

    }

    /// <summary>
    /// Any playerIndex other than 0 or 1 takes the last branch. For example, at 2 it shows the
    /// third rider, saves code 4 and wraps playerIndex back to 0.
    /// </summary>
    public void SetPlayer()
    {
        if (playerIndex == 0)
        {
            myPlayers[0].SetActive(true);
            myPlayers[1].SetActive(false);
            myPlayers[2].SetActive(false);
            PlayerPrefs.SetInt(PlayerPrefStorage.CurrentPlayerChoosen, 0);
            // The ride reads the save; StoreManager keeps a rider whose bike is locked out of it.
            Nordatia.StoreManager.ChooseRider(0);
            Players[0].enabled = true;
            Players[1].enabled = false;
            Players[2].enabled = false;
        }
        else if (playerIndex == 1)
        {
            myPlayers[0].SetActive(false);
            myPlayers[1].SetActive(true);
            myPlayers[2].SetActive(false);
            PlayerPrefs.SetInt(PlayerPrefStorage.CurrentPlayerChoosen, 2);
            Nordatia.StoreManager.ChooseRider(2);
            Players[0].enabled = false;
            Players[1].enabled = true;
            Players[2].enabled = false;
        }
        else
        {
            myPlayers[0].SetActive(false);
            myPlayers[1].SetActive(false);
            myPlayers[2].SetActive(true);
            

            PlayerPrefs.SetInt(PlayerPrefStorage.CurrentPlayerChoosen, 4);
            Nordatia.StoreManager.ChooseRider(4);
            Players[0].enabled = false;
            Players[1].enabled = false;
            Players[2].enabled = true;
        }
        playerIndex++;
        if (playerIndex > 2)
        {
            playerIndex = 0;
        }
       
    }

    /// <summary>
    /// The label reads Die when the collider flag is 1 and Crash when it is 0; the flag is saved
    /// both to PlayerPrefs and through SaveDataController under the same key.
    /// </summary>
    public void EnableStreetLights()
    {
        disableStreet.text = "Die";
        PlayerPrefs.SetInt("isStreetCollider", 1);
        Nordatia.SaveDataController.SetPlayerPrefValue("isStreetCollider", 1);
    }
    public void DisableStreetLights()
    {
        disableStreet.text = "Crash";
        PlayerPrefs.SetInt("isStreetCollider", 0);
        Nordatia.SaveDataController.SetPlayerPrefValue("isStreetCollider", 0);
    }

    /// <summary>
    /// Reads myStreetLight's current isOn state, so repeated calls give the same result.
    /// </summary>
    public void StreetLightOnOff()
    {
        if(myStreetLight.isOn)
        {
            EnableStreetLights();
        }
        else
        {
            DisableStreetLights();
        }
    }

    /// <summary>
    /// Stores the toggle state as 1 or 0 under isDog; helionOff and ReverseOnOff do the same for
    /// isHeli and isReverse, and Ssstart reads all three back.
    /// </summary>
    public void dogOn()
    {
        if (dogSLider.isOn)
        {
            PlayerPrefs.SetInt("isDog", 1);
        }
        else
        {
            PlayerPrefs.SetInt("isDog", 0);

        }
    }
    public void helionOff()
    {
        if (heliSlider.isOn)
        {
            PlayerPrefs.SetInt("isHeli", 1);
        }
        else
        {

            PlayerPrefs.SetInt("isHeli", 0);
        }
    }

    public void ReverseOnOff()
    {
        if (reverseSlider.isOn)
        {
            PlayerPrefs.SetInt("isReverse", 1);
        }
        else
        {
            PlayerPrefs.SetInt("isReverse", 0);
        }
    }
}
