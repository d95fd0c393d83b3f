// Stand-in for the MFExplosionPostFX screen-distortion effect: a plain component (no effect is drawn).
using UnityEngine;

public class MFExplosionPostFX : MonoBehaviour
{
}
