/*
 * Gives the player a single push each time Player reports entering a magnet trigger. The direction
 * comes from the Z rotation of the parent of the object Player collided with. Every handled case
 * clears the trigger flag, so one report yields one push of magnetSpeed, which Difficulty sets
 * (for example 0.06 on NORMAL).
 */
using UnityEngine;

public class Magnetto : MonoBehaviour 
{
  private Transform magnetto;
  /// <summary>
  /// Static, so LevelLogic.Difficulty can set it before any instance exists.
  /// </summary>
  public static float magnetSpeed = 0.05f;

  void Update()
  {
      if (Player.enterMagnetTrigger)
      {
          magnetto = Player.collidedGameObject.transform.parent;

      

          // When the collided object has no parent, the flag is cleared without any push.
          if (magnetto != null)
          {
              // The order matters. 0 pushes down and 270 pushes left. Any other angle of 180 or
              // more pushes up, which is why 270 is tested first. 90 pushes right. An angle that
              // matches none, such as 45, leaves the flag set, so the test repeats every frame
              // without a push.
              if (magnetto.transform.eulerAngles.z == 0)
              {
                  Player.playerRigidbody.AddForce(-Vector3.up * magnetSpeed);
                  Player.enterMagnetTrigger = false;
              }
              else if (magnetto.transform.eulerAngles.z == 270)
              {
                  Player.playerRigidbody.AddForce(-Vector3.right * magnetSpeed);
                  Player.enterMagnetTrigger = false;
              }
              else if (magnetto.transform.eulerAngles.z >= 180)
              {
                  Player.playerRigidbody.AddForce(Vector3.up * magnetSpeed);
                  Player.enterMagnetTrigger = false;
              }
              else if (magnetto.transform.eulerAngles.z == 90.00001f || magnetto.transform.eulerAngles.z == 90)
              {
                  Player.playerRigidbody.AddForce(Vector3.right * magnetSpeed);
                  Player.enterMagnetTrigger = false;
              }
          }
          else
          {
              Player.enterMagnetTrigger = false;
          }
      }


  }
}
