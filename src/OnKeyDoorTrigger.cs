/*
 * Runs a two-leaf door and its coloured indicator lights every LateUpdate. While the player's last
 * collided object is this door and the shared enter flag is set, each needed key the player lacks
 * blinks its pair of lights and plays a denial sound once, held keys light their pair steadily,
 * and the golden key turns every light on. The leaves slide while the static doorOpen or doorClose
 * flags are set, gated either by the golden key or by CompareKeys having matched every needed key.
 * The static fields are shared by every door instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OnKeyDoorTrigger : MonoBehaviour {

    /// <summary>
    /// Both leaves are always moved together, but only doorA's local y is checked against the open
    /// and closed limits.
    /// </summary>
    Transform doorA;
    Transform doorB;

    /// <summary>
    /// Static, so one value serves every door; doorOpen and doorClose are only read here, while
    /// allLightsOff is cleared by AllLightsOFF.
    /// </summary>
    public static bool doorOpen = false;
    public static bool doorClose = false;
    public static bool allLightsOff = false;

    /// <summary>
    /// Opens this door without player contact, once the keys match or the golden key is held.
    /// </summary>
    public bool openThisDoor = false;

    public bool needRedKey = false;
    public bool needBlueKey = false;
    public bool needGreenKey = false;
    public bool needYellowKey = false;


    /// <summary>
    /// Latched true by CompareKeys only for keys this door needs and the player holds, and never
    /// reset in this class.
    /// </summary>
    private bool comparedRedKey = false;
    private bool comparedBlueKey = false;
    private bool comparedGreenKey = false;
    private bool comparedYellowKey = false;



    /// <summary>
    /// Set true by every instance's Start and cleared after the first denial sound, so the sound
    /// plays once across all doors.
    /// </summary>
    public static bool accessDenied = false;
    public static bool playerEnterTrigger = false;

    Transform redLight_up;
    Transform greenLight_up;
    Transform blueLight_up;
    Transform silverLight_up;

    Transform redLight_down;
    Transform greenLight_down;
    Transform blueLight_down;
    Transform silverLight_down;
    
    /// <summary>
    /// Filled in Start in a fixed order that LateUpdate indexes by position: red at 0 and 1, green
    /// at 2 and 3, blue at 4 and 5, silver at 6 and 7.
    /// </summary>
    private List<Transform> allLightsArray = new List<Transform>();

    public float doorOpenSpeed = 0.65f;

    private bool turnOfDisLite = false;

    /// <summary>
    /// Static blink phase shared by every door and every colour.
    /// </summary>
    private static bool lightEnabled = true;

    public float waitSeconds = 0.6f;

    /// <summary>
    /// Shared guard of AllLightsOFF and AllLightsON, so only one of them runs on this door at a
    /// time.
    /// </summary>
    private bool isTurningOFF = false;

    void Start() {
        accessDenied = true;

        // Values below 0.65 are raised, so 0.3 becomes 0.65 and 1.0 is kept.
        if (doorOpenSpeed < 0.65f) {
            doorOpenSpeed = 0.65f;
        }
        
        doorA = transform.Find("Door_A");
        doorB = transform.Find("Door_B");

        // Each light child must exist, since Find returns null otherwise and the light code below
        // would dereference it.
        allLightsArray.Add(redLight_up = transform.Find("l_red_up"));
        allLightsArray.Add(redLight_down = transform.Find("l_red_down"));

        allLightsArray.Add(greenLight_up = transform.Find("l_green_up"));
        allLightsArray.Add(greenLight_down = transform.Find("l_green_down"));

        allLightsArray.Add(blueLight_up = transform.Find("l_blue_up"));
        allLightsArray.Add(blueLight_down = transform.Find("l_blue_down"));

        allLightsArray.Add(silverLight_up = transform.Find("l_silver_up"));
        allLightsArray.Add(silverLight_down = transform.Find("l_silver_down"));

    }

    void LateUpdate() {
        // Keys are compared first so the door checks below see this frame's key state.
        CompareKeys();

        if (Player.collidedGameObject == gameObject && playerEnterTrigger) {

            if (!InGameShop.GOLDEN_KEY) { 
                if (needRedKey && !LevelLogic.gotRedKey) {

                    // GOLDEN_KEY is already false inside this branch, so only accessDenied decides
                    // whether the sound plays.
                    if (accessDenied && !InGameShop.GOLDEN_KEY) {
                        SoundEngine.soundManager[7] = true;
                        accessDenied = false;
                    
                    }


                
                    // The pair follows the shared phase, and a coroutine is started each frame
                    // that flips the phase after waitSeconds, which makes the lights blink while
                    // the player stays.
                    if (lightEnabled == true) {
                        allLightsArray[0].gameObject.active = true;
                        allLightsArray[1].gameObject.active = true;
                        StartCoroutine(LiteDisable());
                    
                    }
                    else if (lightEnabled == false) {
                        allLightsArray[0].gameObject.active = false;
                        allLightsArray[1].gameObject.active = false;
                        StartCoroutine(LiteEnable());

                    }
                }
                else if(needRedKey == true && LevelLogic.gotRedKey == true) {
                    allLightsArray[0].gameObject.active = true;
                    allLightsArray[1].gameObject.active = true;

                }

                if (needGreenKey && !LevelLogic.gotGreenKey) {

                    if (accessDenied && !InGameShop.GOLDEN_KEY) {
                        SoundEngine.soundManager[7] = true;
                        accessDenied = false;

                    }


                    if (lightEnabled == true) {
                        allLightsArray[2].gameObject.active = true;
                        allLightsArray[3].gameObject.active = true;
                        StartCoroutine(LiteDisable());

                    }
                    else if (lightEnabled == false) {
                        allLightsArray[2].gameObject.active = false;
                        allLightsArray[3].gameObject.active = false;
                        StartCoroutine(LiteEnable());

                    }
                }
                else if (needGreenKey == true && LevelLogic.gotGreenKey == true) {
                    allLightsArray[2].gameObject.active = true;
                    allLightsArray[3].gameObject.active = true;

                }

                if (needBlueKey && !LevelLogic.gotBlueKey) {

                    if (accessDenied && !InGameShop.GOLDEN_KEY) {
                        SoundEngine.soundManager[7] = true;
                        accessDenied = false;

                    }


                    if (lightEnabled == true) {
                        allLightsArray[4].gameObject.active = true;
                        allLightsArray[5].gameObject.active = true;
                        StartCoroutine(LiteDisable());

                    }
                    else if (lightEnabled == false) {
                        allLightsArray[4].gameObject.active = false;
                        allLightsArray[5].gameObject.active = false;
                        StartCoroutine(LiteEnable());

                    }
                }
                else if (needBlueKey == true && LevelLogic.gotBlueKey == true) {
                    allLightsArray[4].gameObject.active = true;
                    allLightsArray[5].gameObject.active = true;

                }

                // The yellow requirement is matched against LevelLogic.gotSilverKey and drives the
                // silver lights at 6 and 7.
                if (needYellowKey && !LevelLogic.gotSilverKey) {

                    if (accessDenied && !InGameShop.GOLDEN_KEY) {
                        SoundEngine.soundManager[7] = true;
                        accessDenied = false;

                    }


                    if (lightEnabled == true) {
                        allLightsArray[6].gameObject.active = true;
                        allLightsArray[7].gameObject.active = true;
                        StartCoroutine(LiteDisable());

                    }
                    else if (lightEnabled == false) {
                        allLightsArray[6].gameObject.active = false;
                        allLightsArray[7].gameObject.active = false;
                        StartCoroutine(LiteEnable());

                    }
                }
                else if (needYellowKey == true && LevelLogic.gotSilverKey == true) {
                    allLightsArray[6].gameObject.active = true;
                    allLightsArray[7].gameObject.active = true;

                }
            }

            // Clearing the shared enter flag makes this run once per entry; if a light coroutine
            // already holds isTurningOFF, the request is dropped and not retried.
            if (InGameShop.GOLDEN_KEY && playerEnterTrigger) {
                StartCoroutine(AllLightsON());
                playerEnterTrigger = false;
            }

        }

        // With the master key, this door moves whatever keys it needs. Opening still requires that
        // the player last touched this door, or openThisDoor, but closing does not.
        if (InGameShop.GOLDEN_KEY) {

            if ((doorOpen == true && gameObject == Player.collidedGameObject) || openThisDoor == true) {
                // Translate moves along each leaf's own forward axis while the limit reads
                // localPosition.y, so forward must point along the parent's y. At speed 0.65 the
                // travel from 1.5 to 2.9, which is 1.4 units, takes about 2.15 s, and the last
                // step can overshoot by one frame's movement.
                if (doorA.transform.localPosition.y <= 2.9f) {
                    doorA.transform.Translate(Vector3.forward * doorOpenSpeed * Time.deltaTime);
                    doorB.transform.Translate(Vector3.forward * doorOpenSpeed * Time.deltaTime);
                }
            }

            if (doorClose == true) {
                // Stops once doorA drops below 1.5, possibly one frame's movement past it.
                if (doorA.transform.localPosition.y >= 1.5f) {
                    doorA.transform.Translate((-Vector3.forward) * doorOpenSpeed * Time.deltaTime);
                    doorB.transform.Translate((-Vector3.forward) * doorOpenSpeed * Time.deltaTime);
                }
            }

        }

        // Since compared flags turn true only for needed keys, equality means every needed key is
        // held. With red and blue needed and only red held, comparedBlueKey stays false against
        // true and the door stays shut.
        if (needRedKey == comparedRedKey && needGreenKey == comparedGreenKey && needBlueKey == comparedBlueKey && needYellowKey == comparedYellowKey && !InGameShop.GOLDEN_KEY) {

            if (doorOpen == true && gameObject == Player.collidedGameObject) {
                if (doorA.transform.localPosition.y <= 2.9f) {
                    doorA.transform.Translate(Vector3.forward * doorOpenSpeed * Time.deltaTime);
                    doorB.transform.Translate(Vector3.forward * doorOpenSpeed * Time.deltaTime);
                }
            }

            if (doorClose == true) {
                if (doorA.transform.localPosition.y >= 1.5f) {
                    doorA.transform.Translate((-Vector3.forward) * doorOpenSpeed * Time.deltaTime);
                    doorB.transform.Translate((-Vector3.forward) * doorOpenSpeed * Time.deltaTime);
                }
            }

            // Unlike the branch above, this opens regardless of which object the player last
            // touched.
            if (openThisDoor == true) {
                if (doorA.transform.localPosition.y <= 2.9f) {
                    doorA.transform.Translate(Vector3.forward * doorOpenSpeed * Time.deltaTime);
                    doorB.transform.Translate(Vector3.forward * doorOpenSpeed * Time.deltaTime);
                }
            }

        }

        // Started every frame while the flag is set; extra starts exit at once on isTurningOFF
        // until the first clears the flag after 0.5 s.
        if (allLightsOff == true) {
            StartCoroutine(AllLightsOFF());
        }
    }



    /// <summary>
    /// A flag turns true only when the key is needed and held, and it stays true afterwards.
    /// </summary>
    void CompareKeys() {
        if (needRedKey == LevelLogic.gotRedKey && LevelLogic.gotRedKey == true) {
            comparedRedKey = true;   
        }
        if (needGreenKey == LevelLogic.gotGreenKey && LevelLogic.gotGreenKey == true) {
            comparedGreenKey = true;
        }
        if (needBlueKey == LevelLogic.gotBlueKey && LevelLogic.gotBlueKey == true) {
            comparedBlueKey = true;
        }
        if (needYellowKey == LevelLogic.gotSilverKey && LevelLogic.gotSilverKey == true) {
            comparedYellowKey = true;
        }

    }

    /// <summary>
    /// Ends the lit half of the blink after waitSeconds.
    /// </summary>
    IEnumerator LiteDisable() {
        yield return new WaitForSeconds(waitSeconds);
        lightEnabled = false;
    }

    /// <summary>
    /// Ends the dark half of the blink after waitSeconds.
    /// </summary>
    IEnumerator LiteEnable() {
        yield return new WaitForSeconds(waitSeconds);
        lightEnabled = true;
    }

    IEnumerator AllLightsOFF() {
        if (isTurningOFF)
        {
            yield break;
        }
        isTurningOFF = true;
        yield return new WaitForSeconds(0.5f);
        for (int y = 0; y < allLightsArray.Count; y++)
        {
            allLightsArray[y].gameObject.SetActive(false);
        }
        allLightsOff = false;
        isTurningOFF = false;
    }

    /// <summary>
    /// Returns at once if an on or off sequence is already running on this door.
    /// </summary>
    IEnumerator AllLightsON() {
        if (isTurningOFF)
        {
            yield break;
        }

        isTurningOFF = true;
        yield return new WaitForSeconds(0.5f);
        for (int y = 0; y < allLightsArray.Count; y++) {
            allLightsArray[y].gameObject.SetActive(true);
        }
        isTurningOFF = false;
    }
}
