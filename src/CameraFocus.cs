/*
 * Switches the camera between following the player and a scouting view. Awake builds the target
 * list with the player first and, in levels 5 to 21, a transform tagged GUICamera second. It marks
 * only the player as controllable and aims CameraScrolling at it. Scouter toggles between the two
 * targets and changes Player.state, the static isScouting flag and the ship's on-screen controls
 * together. Update ends scouting when the player crashes, and while scouting it moves the second
 * target toward the camera each frame.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(CameraScrolling))]
public class CameraFocus : MonoBehaviour
{
    private float scouterSpeed = 200f;
    /// <summary>
    /// Index 0 is always the player. Index 1 exists only when Awake's level check passes, and it is
    /// the point the camera follows while scouting.
    /// </summary>
    private List<Transform> targets = new List<Transform>();
    private CameraScrolling cameraScrolling;
    private int selected;
    /// <summary>
    /// Static, so other scripts can read the scouting state without a reference to this component.
    /// </summary>
    public static bool isScouting;
    private InGameGUI inGameGUI;

    void Awake()
    {
        targets.Add(GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>());
        // Scene indices 5 through 21 get the second target; other scenes have only the player in
        // the list.
        if (Application.loadedLevel > 4 && Application.loadedLevel < 22)
        {
            targets.Add(GameObject.FindGameObjectWithTag("GUICamera").GetComponent<Transform>());
        }

        RepositionToTarget.reposition = true;
        isScouting = false;
        cameraScrolling = transform.GetComponent<CameraScrolling>();
        // The camera starts on the player, which is the same target that Scouter returns to when
        // scouting ends.
        cameraScrolling.SetTarget(targets[0], false);

        // Sends SetControllable(true) to index 0 and SetControllable(false) to every other target.
        // DontRequireReceiver keeps a target with no such method from raising an error.
        for (int i = 0; i < targets.Count; i++)
        {            
            targets[i].gameObject.SendMessage("SetControllable", i == 0, SendMessageOptions.DontRequireReceiver);
        }

        //for SCOUTER :)
        inGameGUI = GameObject.Find("_GUI (3D)/Camera/Anchor/Panel GUI").GetComponent<InGameGUI>();
    }

    //SCOUTER here :)
    private void Scouter()
    {
        // Scouting is blocked below scene 5 and while InGameGUI reports its scouting tutorial.
        if (Application.loadedLevel >= 5 && !InGameGUI.isScoutTutorial)
        {
            // A toggle: entering scouting needs a flying player in PLAY state, and any other state
            // leaves scouting; a crash keeps its own state.
            if (Player.state == Player.STATE.PLAY && Player.canFly)
            {
                Player.state = Player.STATE.SCOUT;
                isScouting = true;
                inGameGUI.scouter_lbl.gameObject.active = true;
                inGameGUI.scouterHighlight.gameObject.active = true;
                cameraScrolling.SetTarget(targets[1], false);

                inGameGUI.sbtn_engine.gameObject.active = false;
                inGameGUI.sbtn_stab.gameObject.active = false;
                inGameGUI.sbtn_ltouch.gameObject.active = false;
                inGameGUI.sbtn_rtouch.gameObject.active = false;
                inGameGUI.analogJoy.gameObject.active = false;
                // Raises EasyJoystick's static reset flag at the moment the joystick is hidden.
                EasyJoystick.resetJoy = true;
            }
            else
            {
                if (Player.state != Player.STATE.CRASH)
                    Player.state = Player.STATE.PLAY;
                // Only the highlight is null-checked, and it also guards hiding the label.
                if (inGameGUI.scouterHighlight != null)
                {
                    inGameGUI.scouter_lbl.gameObject.active = false;
                    inGameGUI.scouterHighlight.gameObject.active = false;
                }
                isScouting = false;
                RepositionToTarget.reposition = true;
                //reset targets pos
                targets[1].position = new Vector3(targets[0].position.x, targets[0].position.y, targets[0].position.z);
                cameraScrolling.SetTarget(targets[0], true);

                inGameGUI.sbtn_engine.gameObject.active = true;
                inGameGUI.sbtn_stab.gameObject.active = true;
                inGameGUI.sbtn_ltouch.gameObject.active = true;
                inGameGUI.sbtn_rtouch.gameObject.active = true;
                inGameGUI.analogJoy.gameObject.active = true;
            }
        }
    }

    void Update()
    {
        // A crash while scouting runs Scouter's leaving branch, which keeps the CRASH state and
        // restores the camera and controls.
        if (Player.state == Player.STATE.CRASH && isScouting)
        {
            if (LevelLogic.DEBUG)
            {
                Debug.Log("*** Scouter off.");
            }
            Scouter();
        }

        if (isScouting)
        {
            // Each axis is tested twice against a band of ±5 around the camera. Inside the band
            // both moves run and cancel out. Below it only the positive move runs, and above it
            // only the negative one. At scouterSpeed 200 and 60 fps, each step is about 3.3 units.
            if (targets[1].position.y < transform.GetComponent<Camera>().transform.position.y + 5)
            {
                targets[1].Translate(Vector3.up * Time.deltaTime * scouterSpeed, Space.World);
            }
            if (targets[1].position.y > transform.GetComponent<Camera>().transform.position.y - 5)
            {
                targets[1].Translate(-Vector3.up * Time.deltaTime * scouterSpeed, Space.World);
            }
            if (targets[1].position.x < transform.GetComponent<Camera>().transform.position.x + 5)
            {
                targets[1].Translate(Vector3.right * Time.deltaTime * scouterSpeed, Space.World);
            }
            if (targets[1].position.x > transform.GetComponent<Camera>().transform.position.x - 5)
            {
                targets[1].Translate(-Vector3.right * Time.deltaTime * scouterSpeed, Space.World);
            }
        }
    }

}
