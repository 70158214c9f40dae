/*
 * Adapts this object's camera to two screen shapes. Awake rounds the width-to-height ratio to two
 * decimals, and Start sets a field of view or an orthographic size when that ratio is 1.25 or
 * 1.33, leaving other ratios untouched.
 */
using UnityEngine;

public class OverwriteCamFOV : MonoBehaviour {

    private float scrWidth;
    private float scrHeight;
    private float curScrProportion;
    private Camera uiCamera;
    public Camera slideCamera;

    void Awake() {
        scrHeight = Screen.height;
        scrWidth = Screen.width;
        curScrProportion = scrWidth / scrHeight;
        // At 1024x768 the ratio is 1.3333, which scales to 133.33, rounds to 133 and gives 1.33.
        // At 1280x1024 it gives 1.25.
        curScrProportion = Mathf.Round(curScrProportion * 100.0f) / 100.0f;
        uiCamera = gameObject.GetComponent<Camera>();
    }

    void Start() {
        SetUpFOV();
    }

    void SetUpFOV()
    {
        if (curScrProportion == 1.25f) {
            if (!uiCamera.orthographic) {
                uiCamera.fieldOfView = 75.0f;
            }
            else {
                uiCamera.orthographicSize = 0.88f;
                // The slide camera is optional and is only adjusted when assigned.
                if (slideCamera != null) {
                    slideCamera.orthographicSize = 0.5f;
                }
            }

        }
        if (curScrProportion == 1.33f)
        {
            if (!uiCamera.orthographic) {
                uiCamera.fieldOfView = 70.0f;
            }
            else {
                uiCamera.orthographicSize = 0.82f;
                if (slideCamera != null) {
                    slideCamera.orthographicSize = 0.5f;
                }
            }
        }
    }


}
