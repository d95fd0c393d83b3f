using System;
using Nordatia;
using UnityEngine;

/// <summary>
/// Main menu controller: owns the back-button action and the menu animator. It sits in the global
/// namespace because OpenSettingsSM, which has no using for Nordatia, names it.
/// </summary>
public class AnimationHandlerMainMenu : MonoBehaviour
{
    public static AnimationHandlerMainMenu animationHandlerMainMenu;
    /// <summary>
    /// What the back button does now; dialogs replace it and FillBackWithExit restores it.
    /// </summary>
    public Action backPress;
    public Animator myAnimator;
    public GameObject skipSuccessPanel;

    void Awake()
    {
        animationHandlerMainMenu = this;
        FillBackWithExit();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            backPress();
        }
    }

    /// <summary>
    /// The default back action on the menu asks to leave the game.
    /// </summary>
    public void FillBackWithExit()
    {
        backPress = () => UIHandler.uiHandler.ExitPopUp.SetActive(true);
    }

    public void updateCoinnAndBones()
    {
        UIHandler.uiHandler.SetCoinsAndBones(SaveDataController.GetSaveData());
    }
}
