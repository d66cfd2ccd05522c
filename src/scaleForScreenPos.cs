/*
 * While the GUI manager reports the scroll view on screen, scales this item up when its page is
 * current and back to base otherwise, starting a new tween every frame.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class scaleForScreenPos : MonoBehaviour {

    [SerializeField]private HorizontalScrollSnap myScrollView;
    private guiManager guiMng;

    [SerializeField]private int ContentIndex;
	[SerializeField]private Vector3 baseScale;
	[SerializeField]private Vector3 UpperScale;

	[HideInInspector]public bool isOnScreen;

	void Awake () {
        // Needs an object named GUI Manager in the scene.
        guiMng = GameObject.Find("GUI Manager").GetComponent<guiManager>();
	}

    // Update is called once per frame
    void Update () {
		
		if(guiMng.isScrollOnScreen) {
			if(myScrollView.CurrentPage == ContentIndex) {
				LeanTween.scale(gameObject, UpperScale, .1f);
			}
			else {
				LeanTween.scale(gameObject, baseScale, .1f);
			}
		}
        
    }
}
