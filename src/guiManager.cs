using UnityEngine;

public class guiManager : MonoBehaviour {

    // shopScrollManager and scaleForScreenPos wait for this before they work on the shop.
    public bool isScrollOnScreen;

    [SerializeField] GameObject killScreen;
    [SerializeField] GameObject shop;
    [SerializeField] shopScrollManager shopMng;

    void Awake() {
        // A new player gets English before the shop writes its labels in Start.
        if (!PlayerPrefs.HasKey("Language")) {
            PlayerPrefs.SetString("Language", "en");
        }
    }

    public void ShowKillScreen() {
        killScreen.SetActive(true);
    }

    // The shop stays active off screen, so its labels and prices keep up while it is closed.
    public void openShop() {
        isScrollOnScreen = true;
        LeanTween.scale(shop, Vector3.one, .3f);
    }

    public void closeShop() {
        isScrollOnScreen = false;
        LeanTween.scale(shop, Vector3.zero, .3f);
    }

    /// <summary>
    /// The language buttons pass "en" or "tr"; the shop redraws every label in it.
    /// </summary>
    public void setLanguage(string language) {
        PlayerPrefs.SetString("Language", language);
        shopMng.getLang();
    }
}
