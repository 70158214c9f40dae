/*
 * Plays the menu music on Start unless TurnOffMusic has already run; TurnOffMusic stops and
 * disables the source and clears a static flag, so menus started later stay silent.
 */
using UnityEngine;

public class MenuButtons : MonoBehaviour {

    public AudioSource menuMusicClip;
    public static bool menuMusic = true;

    // Use this for initialization
    void Start()
    {
        if (menuMusic == true)
        {
            menuMusicClip.Play();
        }
    }

    void TurnOffMusic()
    {
        if (menuMusicClip != null)
        {  
            menuMusic = false;
            menuMusicClip.Stop();
            menuMusicClip.enabled = false;
        }
    }
}
