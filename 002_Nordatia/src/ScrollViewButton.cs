/*
 * Base for scroll-list buttons. Awake caches its RectTransform, Button and Image, and Start
 * registers it with ScrollRecPositioner's list. isVisible activates the object and enables the
 * button and image; isDisable does the reverse and clears isVisisble.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class ScrollViewButton : MonoBehaviour {

    public RectTransform myRectTransform;
    public Button myButton;
    public Image myImage;
    public bool isVisisble;
    public GameObject thisObj;
    void Awake () {
        myRectTransform = GetComponent<RectTransform>();
        myButton = GetComponent<Button>();
        myImage = GetComponent<Image>();
        thisObj = myRectTransform.gameObject;
    }

    private void Start()
    {
        ScrollRecPositioner.scrollRectPositioner.myScrollViews.Add(this);
    }

    public void isVisible()
    {
        isVisisble = true;
        thisObj.SetActive(true);
        myButton.enabled = true;
        myImage.enabled = true;
    }

    public void isDisable()
    {
        thisObj.SetActive(false);
        isVisisble = false;
        myButton.enabled = false;
        myImage.enabled = false;
    }
}
