/*
 * Picks one of two ad components and shows an ad once a public static counter reaches a threshold.
 * Awake disables whichever component Preload.adNetworkToUse does not select. Start copies the
 * threshold from Preload once the game has started and, unless ads are unlocked, polls the counter
 * every 0.2 seconds. ShowADS sends the request to the chosen network, resets the joystick and
 * zeroes the counter.
 */
using UnityEngine;
using System.Collections;

public class ADSwitcher : MonoBehaviour {

    /// <summary>
    /// crashesToShowADS stays 5 until Start copies Preload.adsCount; with 5, the poll after the
    /// counter reaches 5 shows an ad.
    /// </summary>
    public static int crashesToShowADS = 5, adsShowTimeCounter;

    void Awake()
    {
        InitializeADS();
    }

    IEnumerator Start()
    {
        if (Preload.GAME_STARTED)
        {
            crashesToShowADS = Preload.adsCount;
        }

        if (!InGameShop.UNLOCK_ADS)
        {
            // The loop never ends, so polling lasts for the object's lifetime; UNLOCK_ADS is read
            // only once here, but ShowADS checks it again.
            while (true)
            {
                if (adsShowTimeCounter >= crashesToShowADS)
                {
                    ShowADS();
                }
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    void InitializeADS()
    {
        switch (Preload.adNetworkToUse)
        {
            case Preload.AD_NETWORK_TO_USE.ADMOB:
                GetComponent<AdBuddizADS>().enabled = false;
                break;
            case Preload.AD_NETWORK_TO_USE.ADBUDDIZ:
                GetComponent<NGoogleADS>().enabled = false;
                break;
        }
    }

    public static void ShowADS()
    {
        if (!InGameShop.UNLOCK_ADS)
        {
            switch (Preload.adNetworkToUse)
            {
                case Preload.AD_NETWORK_TO_USE.ADMOB:
                    NGoogleADS.showADS = true;
                    break;
                case Preload.AD_NETWORK_TO_USE.ADBUDDIZ:
                    AdBuddizBinding.ShowAd();
                    break;
            }
            EasyJoystick.resetJoy = true;
            // Zeroing the counter stops the next 0.2 second poll from asking for another ad until
            // the counter climbs back to the threshold.
            adsShowTimeCounter = 0;
        }
    }
}
