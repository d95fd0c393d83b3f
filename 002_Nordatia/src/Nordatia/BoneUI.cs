/*
 * Publishes itself statically on Awake so other code can show UIManager's bone-enable UI object.
 */
using UnityEngine;

namespace Nordatia
{
public class BoneUI : MonoBehaviour
{
    public static BoneUI boneUI;
    private void Awake()
    {
        boneUI = this;
    }
    public void EnableBoneButton()
    {
        UIManager.uiManager.boneEnableUI.SetActive(true);
    }
}
}
