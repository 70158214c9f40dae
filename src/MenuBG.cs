/*
 * Drifts a menu background back and forth along x and/or y between its start position and start
 * plus shiftDistance. The speed is deltaTime divided by a random 4.7 to 5, about 0.2 units per
 * second. With the default 0.1 distance, each leg takes roughly half a second.
 */
using UnityEngine;

public class MenuBG : MonoBehaviour
{
  private float objStartPosX;
  private float objStartPosY;

  private float objCurPosX;
  private float objCurPosY;

  private float objEndPosX;
  private float objEndPosY;

  private float rndShiftSpd;

  /// <summary>
  /// Starts false while the object sits at its start, so the first frame flips it to forward.
  /// </summary>
  private bool bgFlyForward = false;
  public float shiftDistance = 0.1f;
  public bool horizontalShift;
  public bool verticalShift;


  void Start()
  {
   objStartPosX = transform.position.x;
   objStartPosY = transform.position.y;  

   // Both ends are fixed in Start from the world position, so moving the object later does not
   // move its range.
   objEndPosX = objStartPosX + shiftDistance;  
   objEndPosY = objStartPosY + shiftDistance;

   rndShiftSpd = Random.Range(4.7f, 5f);

   }

   void Update()
   {
        objCurPosX = transform.position.x;
        objCurPosY = transform.position.y;

        if (horizontalShift)
        {          
            if (!bgFlyForward)
            {
                if (objCurPosX > objStartPosX)
                {
                    transform.Translate(-Vector3.right * Time.deltaTime / rndShiftSpd, Space.Self);
                    // Returning skips the vertical block on every frame the horizontal drift
                    // moves. With both flags on, vertical code runs only on frames where the
                    // horizontal direction flips, and the two share bgFlyForward.
                    return;
                }
                else
                {
                    bgFlyForward = true;
                }
            }
            else if (bgFlyForward == true)
            {
                if (objCurPosX < objEndPosX)
                {
                    transform.Translate(Vector3.right * Time.deltaTime / rndShiftSpd, Space.Self);
                    return;
                }
                else
                {
                    bgFlyForward = false;
                }
            }
        }

        if (verticalShift)
        {
            if (!bgFlyForward)
            {
                if (objCurPosY > objStartPosY)
                {
                    // There is no return here, unlike the horizontal branch, but nothing follows
                    // it in Update.
                    transform.Translate(-Vector3.up * Time.deltaTime / rndShiftSpd, Space.Self);
                }
                else
                {
                    bgFlyForward = true;
                }
            }
            else if (bgFlyForward == true)
            {
                if (objCurPosY < objEndPosY)
                {
                    transform.Translate(Vector3.up * Time.deltaTime / rndShiftSpd, Space.Self);
                }
                else
                {
                    bgFlyForward = false;
                }
            }
        }
          
   }

}
