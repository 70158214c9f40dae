/*
 * Fades a hint panel in, holds it, then fades it out. SetHint stores the text and starts the hint.
 * Update copies infoAlpha to the panel every frame and keeps calling ShowHint while a hint is
 * active. ShowHint raises alpha and, once alpha is above 1, starts the delayed WFS coroutines that
 * lower it through HideHint.
 */
using UnityEngine;
using System.Collections;

public class HintEngine : MonoBehaviour
{
    public UIPanelAlpha panelObj;
    public UILabel lbl_hint;
    private bool letsShowHint;
    private float infoAlpha;
    private string hintToShow;
    private OnTimerEvent onTimerEvent;

    private Transform panelInfo;

    void Awake()
    {
        // The panel is found by child name under this object, and it is switched on here and on
        // each SetHint call.
        panelInfo = transform.Find("Panel INFO");
        panelInfo.gameObject.active = true;
        infoAlpha = 0f;
        onTimerEvent = GameObject.Find("LevelLogic").GetComponent<OnTimerEvent>();
    }

    void Update()
    {
        panelObj.alpha = infoAlpha;
        if (letsShowHint)
        {
            ShowHint(hintToShow);
        }
    }

    public void SetHint(bool _letsShowHint, string _hintToShow)
    {
        panelInfo.gameObject.active = true;
        hintToShow = _hintToShow;
        // While a hint is already showing, a new call changes only the text. Passing false does
        // not end a running hint.
        if (!letsShowHint)
        {
            letsShowHint = _letsShowHint;
        }
    }

    private void ShowHint(string hint)
    {
        lbl_hint.text = hint;

        if (infoAlpha <= 1f)
        {
            // Alpha rises by 0.625 per second, since 0.025 × 25 = 0.625. From 0 it passes 1 after
            // about 1.6 seconds.
            infoAlpha += 0.025f * Time.deltaTime * 25;
        }
        else
        {
            // Once fully visible, a new coroutine starts every frame. Each one runs HideHint a
            // single time, two seconds later, unless the hint has ended by then.
            StartCoroutine("WFS");
        }
    }

    private void HideHint()
    {
        // Each call lowers alpha by one frame's step of 1.25 per second. Once alpha drops below 0,
        // the hint ends.
        if (infoAlpha >= 0f)
        {
            infoAlpha -= 0.05f * Time.deltaTime * 25;
        }
        else
        {
            letsShowHint = false;
            // Stopping by name ends every pending WFS started with the string call, so no later
            // HideHint runs after the hint is over.
            StopCoroutine("WFS");
        }
    }

    IEnumerator WFS()
    {
        yield return new WaitForSeconds(2);
        HideHint();
    }
}
