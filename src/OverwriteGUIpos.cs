/*
 * Sets manualHeight on the UIRoot of this object to 1530 for a rounded 1.25 aspect ratio and to
 * 1280 for 1.33, using the same rounding as the camera adjuster, and keeps it unchanged for any
 * other ratio.
 */
using UnityEngine;

[AddComponentMenu("RallaDor/OverwriteGUIpos")]
public class OverwriteGUIpos : MonoBehaviour {

    private float scrWidth;
    private float scrHeight;
    private float curScrProportion;
    private UIRoot uiRoot;

    void Awake() {
        scrHeight = Screen.height;
        scrWidth = Screen.width;
        curScrProportion = scrWidth / scrHeight;
        curScrProportion = Mathf.Round(curScrProportion * 100.0f) / 100.0f;
        uiRoot = gameObject.GetComponent<UIRoot>();
    }

    void Start()
    {
        SetUpProportions();
    }

    void SetUpProportions()
    {
        if (curScrProportion == 1.25f)
        {
            uiRoot.manualHeight = 1530;
        }
        if (curScrProportion == 1.33f)
        {
            uiRoot.manualHeight = 1280;
        }
    }

}
