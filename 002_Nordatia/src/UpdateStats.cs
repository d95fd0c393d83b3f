/*
 * Once at start, writes a saved per-level count into the attached UI Text. It shows the retry
 * count when isRetryCounter is set and the win count otherwise. The PlayerPrefs key is a prefix,
 * the level short form and LevelNumber, and a missing key shows 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateStats : MonoBehaviour
{
    public int LevelNumber;
    public bool isRetryCounter;
    // Start is called before the first frame update
    void Start()
    {
        if(isRetryCounter)
        {
            GetComponent<Text>().text = PlayerPrefs.GetInt(PlayerPrefStorage.Retries + PlayerPrefStorage.LevelShortForm + LevelNumber).ToString();
        }
        else
        {
            GetComponent<Text>().text = PlayerPrefs.GetInt(PlayerPrefStorage.LevelWinCounter + PlayerPrefStorage.LevelShortForm + LevelNumber).ToString();
        }
        
    }
}
