/*
 * Switches the left menu between its normal content and a scrolling credits view, and keeps the
 * level change button visible only while the player is paused. BtnCredits toggles the
 * objectsToHideOnCredits set through OnCredits and flips showCredits. LateUpdate drives the level
 * button only while showCredits is true, so the button stays hidden during credits.
 */
using UnityEngine;

public class LeftMenu : MonoBehaviour {

    Transform LM_Center, lbl_title, ani_menu, scrolable_credits;
    public GameObject btn_lvlChange; 
    public GameObject btn_achieves;
    public GameObject[] objectsToHideOnCredits;
    /// <summary>
    /// True means the normal menu is showing, so the first BtnCredits call opens the credits.
    /// </summary>
    bool showCredits = true;

    void Start()
    {
        LM_Center = transform.Find("LM_Center");
        lbl_title = transform.Find("lbl_title");
        ani_menu = transform.Find("ani_menu");
        scrolable_credits = transform.Find("ScrollableCredits");

    }

    void LateUpdate()
    {
        if (showCredits)
        {
            if (Player.state == Player.STATE.PAUSE)
                btn_lvlChange.gameObject.active = true;
            else
                btn_lvlChange.gameObject.active = false;
        }
    }

    void BtnCredits()
    {
        OnCredits();

        if (showCredits == true)
        {
            LM_Center.gameObject.active = false;
            lbl_title.gameObject.active = false;
            ani_menu.gameObject.active = false;
            btn_achieves.gameObject.active = false;
            btn_lvlChange.gameObject.active = false;
            scrolable_credits.gameObject.SetActive(true);
            showCredits = false;
        }
        else
        {
            // LM_Center stays hidden on both branches, and the level button is left for LateUpdate
            // to restore on the next frame.
            LM_Center.gameObject.active = false;
            lbl_title.gameObject.active = true;
            ani_menu.gameObject.active = true;
            btn_achieves.gameObject.active = true;
            scrolable_credits.gameObject.SetActive(false);
            showCredits = true;
        }
    }

    void OnCredits()
    {
        foreach (GameObject hideObjects in objectsToHideOnCredits)
        {
            hideObjects.active = !hideObjects.active;
        }
    }
}
