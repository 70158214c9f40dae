/*
 * Keeps a static list of container objects hidden on pickup so they can be shown again. Hide
 * deactivates whichever containers Player has flagged, records them and counts the pickup. Show
 * reactivates every recorded one, and Clear forgets them. Start calls Clear because the static
 * list outlives a scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class Container : MonoBehaviour
{
    private static List<GameObject> hiddenContainer = new List<GameObject>();

    private void Start()
    {
        Clear();
    }

    public static void Hide()
    {

        // Each side's flag is reset after use, so one flag hides one container once. containersGot
        // still increases by one even when neither flag was set.
        if (Player.hideRightContainer)
        {
            Player.rightRaycast.transform.gameObject.active = false;
            hiddenContainer.Add(Player.rightRaycast.transform.gameObject);
            Player.hideRightContainer = false;
        }
        if (Player.hideLeftContainer)
        {
            Player.leftRaycast.transform.gameObject.active = false;
            hiddenContainer.Add(Player.leftRaycast.transform.gameObject);
            Player.hideLeftContainer = false;
        }

        LevelLogic.containersGot++;
    }

    public static void Show()
    {
        // Show leaves the list as it is, so a later Show reactivates the same objects again until
        // Clear runs.
        foreach (GameObject tempObject in hiddenContainer)
        {
            tempObject.active = true;
        }
    }

    public static void Clear()
    {
        hiddenContainer.Clear();
    }

    void OnDestroy()
    {

    }
}
