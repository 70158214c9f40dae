using UnityEngine;

/// <summary>
/// The AdBuddiz ad component that sits beside NGoogleADS on LevelLogic. ADSwitcher turns it off when
/// AdMob is the chosen network; AdBuddiz ads themselves are shown through AdBuddizBinding.ShowAd.
/// </summary>
public class AdBuddizADS : MonoBehaviour
{
}
