/*
 * Moves two child objects, PressorA and PressorB, back and forth in LateUpdate. Nothing moves
 * while LevelLogic.stopTime is set. Mode 1 moves both the same way, and mode 2 moves them in
 * opposite directions. pressorPress holds the current direction and flips when PressorA's local y
 * passes 2.7 going one way or 0.9 going the other. Changing pressorBehaviour snaps both pressors
 * to a start position for the new mode once.
 */
using UnityEngine;

public class CannonPress : MonoBehaviour
{
    /// <summary>
    /// Only values 1 and 2 are handled. Any other value leaves the pressors where they are.
    /// </summary>
    public int pressorBehaviour = 1;
    private int lastPressorBehaviour;
    [SerializeField]
    private float pressorSpeed = 0.5f;

    private Transform pressorA;
    private Transform pressorB;

    private bool pressorPress;
    private bool needTransformToDefaultPos;

    void Start()
    {
        needTransformToDefaultPos = false;
        // Starting at 1 means a pressorBehaviour of 2 set in the inspector triggers the mode 2
        // reset on the first frame, while a value of 1 does not reset.
        lastPressorBehaviour = 1;
        // Replaces any serialized speed with 0.5.
        pressorSpeed = 0.5f;
        pressorA = transform.Find("PressorA");
        pressorB = transform.Find("PressorB");
        pressorPress = false;
    }

    void LateUpdate()
    {
        if (!LevelLogic.stopTime)
        {
            // The reset flag stays raised until a handled mode consumes it and records itself as
            // the last mode.
            if (lastPressorBehaviour != pressorBehaviour)
            {
                needTransformToDefaultPos = true;
            }

            if (pressorBehaviour == 1)
            {
                //reset pos
                if (needTransformToDefaultPos)
                {
                    // Mode 1 sets full local positions, so both pressors start at PressorA's y of
                    // about 0.9, the lower turnaround point.
                    pressorA.transform.localPosition = new Vector3(1.22871f, 0.8999786f, 8.981188f);
                    pressorB.transform.localPosition = new Vector3(1.22871f, -2.100021f, 8.981188f);
                    needTransformToDefaultPos = false;
                    lastPressorBehaviour = pressorBehaviour;
                }

                if (!pressorPress)
                {
                    // Pressors move along their own forward axis, but the turnaround reads
                    // PressorA's localPosition.y. The bounce therefore depends on that forward
                    // motion changing the local y.
                    if (pressorA.transform.localPosition.y <= 2.7f)
                    {
                        pressorA.transform.Translate(Vector3.forward * pressorSpeed * Time.deltaTime);
                        pressorB.transform.Translate(Vector3.forward * pressorSpeed * Time.deltaTime);
                    }
                    else
                    {
                        pressorPress = true;
                    }
                }
                else if (pressorPress)
                {
                    if (pressorA.transform.localPosition.y >= 0.9f)
                    {
                        pressorA.transform.Translate(-Vector3.forward * pressorSpeed * Time.deltaTime);
                        pressorB.transform.Translate(-Vector3.forward * pressorSpeed * Time.deltaTime);
                    }
                    else
                    {
                        pressorPress = false;
                    }
                }
            }
            else if (pressorBehaviour == 2)
            {
                //reset pos
                if (needTransformToDefaultPos)
                {
                    // Mode 2 keeps each pressor's x and z and sets only y: 1.7 for A and -3.1 for
                    // B.
                    pressorA.transform.localPosition = new Vector3(pressorA.transform.localPosition.x, 1.7f, pressorA.localPosition.z);
                    pressorB.transform.localPosition = new Vector3(pressorB.transform.localPosition.x, -3.1f, pressorB.localPosition.z);
                    needTransformToDefaultPos = false;
                    lastPressorBehaviour = pressorBehaviour;
                }

                if (!pressorPress)
                {
                    if (pressorA.transform.localPosition.y <= 2.7f)
                    {
                        pressorA.transform.Translate(Vector3.forward * pressorSpeed * Time.deltaTime);
                        // B moves opposite to A here, so the two close on and open from each
                        // other.
                        pressorB.transform.Translate(-Vector3.forward * pressorSpeed * Time.deltaTime);
                    }
                    else
                    {
                        pressorPress = true;
                    }
                }
                else if (pressorPress)
                {
                    if (pressorA.transform.localPosition.y >= 0.9f)
                    {
                        pressorA.transform.Translate(-Vector3.forward * pressorSpeed * Time.deltaTime);
                        pressorB.transform.Translate(Vector3.forward * pressorSpeed * Time.deltaTime);
                    }
                    else
                    {
                        pressorPress = false;
                    }
                }
            }
        }


    }
}
