/*
 * The three characters that can be focused in the store.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Nordatia
{
    public enum FocusPlayerInStore
    {
        main_boy,
        ktm_girl,
        black_bull,
    }
}
