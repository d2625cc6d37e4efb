/*
 * Switches one scroll view between six content panels found by scene path, so that only one panel
 * is visible and scrollable at a time. Start looks up every panel, the shared scrollbar and the
 * ScrollRect, hides all of them, and then opens the all-levels panel. Each public show method
 * follows the same order: hide everything, activate its own panel and the scrollbar, hand that
 * panel to the ScrollRect as its content, and set the scrollbar position. The show methods use the
 * references cached in Start, so they depend on Start having run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentPage : MonoBehaviour
{
    //the canvasses
    private RectTransform creditsCanvas;
    private RectTransform settingsCanvas;
    private RectTransform socialMediaCanvas;
    private RectTransform levelSelectorCanvas;
    private RectTransform extrasCanvas;
    private RectTransform allLevelsCanvas;
    
    //scrollbar and scroll rectangle
    private Scrollbar scrollbar;
    /// <summary>
    /// its content is swapped to whichever panel is currently shown, so one ScrollRect serves all
    /// six panels
    /// </summary>
    private ScrollRect scrollrect;

    // Start is called before the first frame update
    void Start()
    {
        //get all the canvasses
        creditsCanvas = GameObject.Find("ScrollableContentCanvas/ContentPanel/ScrollView/CreditsCanvas")
                                    .GetComponent<RectTransform>();
        settingsCanvas = GameObject.Find("ScrollableContentCanvas/ContentPanel/ScrollView/SettingsCanvas")
                                    .GetComponent<RectTransform>();
        socialMediaCanvas = GameObject.Find("ScrollableContentCanvas/ContentPanel/ScrollView/SocialMediaCanvas")
                                    .GetComponent<RectTransform>();
        // the level selector field is bound to the object named MainCanvas, not to one named after
        // the field
        levelSelectorCanvas = GameObject.Find("ScrollableContentCanvas/ContentPanel/ScrollView/MainCanvas")
                                    .GetComponent<RectTransform>();
        extrasCanvas = GameObject.Find("ScrollableContentCanvas/ContentPanel/ScrollView/ExtrasCanvas")
                                    .GetComponent<RectTransform>();
        allLevelsCanvas = GameObject.Find("ScrollableContentCanvas/ContentPanel/ScrollView/AllLevelsCanvas")
                                    .GetComponent<RectTransform>();

        //gets the scrollbar and scroll rectangle
        scrollbar = GameObject.Find("ScrollableContentCanvas/Scrollbar")
                              .GetComponent<Scrollbar>();
        scrollrect = GameObject.Find("ScrollableContentCanvas/ContentPanel/ScrollView/")
                               .GetComponent<ScrollRect>();

        //disable every canvas
        disableAllCanvas();

        //disable the scrollbar
        scrollbar.gameObject.SetActive(false);

        //start the game by selecting all the levels
        showAllLevels();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //disables all the canvasses, so they are hidden from view
    private void disableAllCanvas() {
        // each show method calls this first, so the previously shown panel never stays active next
        // to the new one
        creditsCanvas.gameObject.SetActive(false);
        settingsCanvas.gameObject.SetActive(false);
        socialMediaCanvas.gameObject.SetActive(false);
        levelSelectorCanvas.gameObject.SetActive(false);
        extrasCanvas.gameObject.SetActive(false);
        allLevelsCanvas.gameObject.SetActive(false);
    }

    /*
     * the following methods show the corresponding canvas
     * and makes the scrollbar visible (if it isn't already)
     */

    public void showAllLevels() {
        disableAllCanvas();

        allLevelsCanvas.gameObject.SetActive(true);
        scrollbar.gameObject.SetActive(true);
        // content is reassigned so the ScrollRect moves and measures the newly active panel
        // instead of the one shown before
        scrollrect.content = allLevelsCanvas;
        // the all-levels panel starts at scrollbar value 0, the opposite end from the 1.0f that
        // every other show method uses
        scrollbar.value = 0.0f;
    }

    public void showCredits() {
        disableAllCanvas();

        creditsCanvas.gameObject.SetActive(true);
        scrollbar.gameObject.SetActive(true);
        scrollrect.content = creditsCanvas;
        // from here on, every remaining show method repeats the same four steps and only differs
        // in which panel it activates
        scrollbar.value = 1.0f;
    }

    public void showSettings() {
        disableAllCanvas();

        settingsCanvas.gameObject.SetActive(true);
        scrollbar.gameObject.SetActive(true);
        scrollrect.content = settingsCanvas;
        scrollbar.value = 1.0f;
    }

    public void showSocialMedia() {
        disableAllCanvas();

        socialMediaCanvas.gameObject.SetActive(true);
        scrollbar.gameObject.SetActive(true);
        scrollrect.content = socialMediaCanvas;
        scrollbar.value = 1.0f;
    }

    public void showLevelSelector() {
        disableAllCanvas();

        levelSelectorCanvas.gameObject.SetActive(true);
        scrollbar.gameObject.SetActive(true);
        scrollrect.content = levelSelectorCanvas;
        scrollbar.value = 1.0f;
    }

    public void showExtras() {
        disableAllCanvas();

        extrasCanvas.gameObject.SetActive(true);
        scrollbar.gameObject.SetActive(true);
        scrollrect.content = extrasCanvas;
        scrollbar.value = 1.0f;
    }
}
