using UnityEngine;
using UnityEngine.UI;

namespace Nordatia
{
    /// <summary>
    /// Short on-screen notice, like an Android toast: the panel shows the message for a few
    /// seconds. Kept with the persistent overlay; the first instance is the shared one.
    /// </summary>
    public class ToastMessageScript : MonoBehaviour
    {
        public static ToastMessageScript toastMessageScript;
        public GameObject toastPanel;
        public Text toastText;
        public float showSeconds = 2f;

        void Awake()
        {
            if (toastMessageScript == null)
            {
                toastMessageScript = this;
            }
        }

        public void showToastOnUiThread(string message)
        {
            Debug.Log("Toast: " + message);
            toastText.text = message;
            toastPanel.SetActive(true);
            CancelInvoke("HideToast");
            Invoke("HideToast", showSeconds);
        }

        void HideToast()
        {
            toastPanel.SetActive(false);
        }
    }
}
