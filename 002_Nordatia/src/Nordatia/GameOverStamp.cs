/*
 * Picks the game-over stamp sprite once at Start: the times-up sprite when LevelManager reports
 * TimesUp, and the crash sprite for any other type.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Nordatia
{
public class GameOverStamp : MonoBehaviour
{
    public Sprite gameOverByCrash;
    public Sprite gameOverByTimesUp;
    public Image gameOverStamp;
    void Start()
    {
        if(LevelManager.levelManager.gameOverTypes == LevelManager.GameOverTypes.TimesUp)
        {
            gameOverStamp.sprite = gameOverByTimesUp;
        }
        else
        {
            gameOverStamp.sprite = gameOverByCrash;
        }
    }
    void Update()
    {
    }
}
}
