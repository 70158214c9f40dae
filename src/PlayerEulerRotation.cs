/*
 * Steps the player through eight fixed orientations: holding the left mouse button moves one entry
 * forward through rotationDots, the right one back, wrapping between the last and first entry.
 * Each step is a coroutine that snaps the rotation and then blocks further steps for 0.1 seconds,
 * so a held button advances about ten steps a second.
 */
using UnityEngine;
using System.Collections;

public class PlayerEulerRotation : MonoBehaviour
{
  /// <summary>
  /// Euler angles read at the start of each Update; the coroutines compare this against the table
  /// to find the current step.
  /// </summary>
  private Vector3 curAngle;
  private float rotSpeed = 50f;
  private bool rotating = false;
  private float curDot = 0f;
  
  /// <summary>
  /// Order defines the cycle: index 0 is the starting pose, RotationRight goes to index + 1 and
  /// RotationLeft to index - 1, with 7 and 0 wrapping to each other.
  /// </summary>
  private Vector3[] rotationDots = 
  {
    new Vector3(90,180,0), //start pos
      
    new Vector3(45,270,90),
    
    new Vector3(0,270,90),
      
    new Vector3(325,270,90),
     
    new Vector3(270,0,0),
    
    new Vector3(325,90,270),
    
    new Vector3(0,90,270),
    
    new Vector3(45,90,270)
    
      
  };
  
  void Update()
  {
    curAngle = transform.eulerAngles;
    
    if(Input.GetMouseButton(0))
    {
     // Started every frame the button is held; the rotating flag makes the extra starts exit at
     // once.
     StartCoroutine("RotationRight");
    }
    
    if(Input.GetMouseButton(1))
    {
     StartCoroutine("RotationLeft");
    }
    
   }
   
    IEnumerator RotationRight()
    {
        if(rotating) {yield break;}
        rotating = true;
        
        // If curAngle matches no entry, no branch runs and the rotation stays as it is, though the
        // 0.1 s lock still applies.
        if(V3Equal(curAngle, rotationDots[0]))
        {
          transform.rotation = Quaternion.Euler(rotationDots[1]);  
        }
        else
        if( V3Equal(curAngle, rotationDots[1]) )
        {
          transform.rotation = Quaternion.Euler(rotationDots[2]);  
        }
        else
        if( V3Equal(curAngle, rotationDots[2]) )
        {
          transform.rotation = Quaternion.Euler(rotationDots[3]);  
        }
        else
        if( V3Equal(curAngle, rotationDots[3]) )
        {
          transform.rotation = Quaternion.Euler(rotationDots[4]);  
        }
        else
        if( V3Equal(curAngle, rotationDots[4]) )
        {
          transform.rotation = Quaternion.Euler(rotationDots[5]);  
        }
        else
        if( V3Equal(curAngle, rotationDots[5]) )
        {
          transform.rotation = Quaternion.Euler(rotationDots[6]);  
        }
        else
        if( V3Equal(curAngle, rotationDots[6]) )
        {
          transform.rotation = Quaternion.Euler(rotationDots[7]);  
        }
        else
        if( V3Equal(curAngle, rotationDots[7]) )
        {
          transform.rotation = Quaternion.Euler(rotationDots[0]);  
        }
        
        
        yield return new WaitForSeconds(.1f);  
        rotating = false;     
    }
    
    IEnumerator RotationLeft()
    {
        if(rotating) {yield break;}
        rotating = true;
        
        if( V3Equal(curAngle, rotationDots[7]) )
        {
          transform.rotation = Quaternion.Euler(rotationDots[6]);  
        }
        else
        if( V3Equal(curAngle, rotationDots[6]) )
        {
          transform.rotation = Quaternion.Euler(rotationDots[5]);  
        }
        else
        if( V3Equal(curAngle, rotationDots[5]) )
        {
          transform.rotation = Quaternion.Euler(rotationDots[4]);  
        }
        else
        if( V3Equal(curAngle, rotationDots[4]) )
        {
          transform.rotation = Quaternion.Euler(rotationDots[3]);  
        }
        else
        if( V3Equal(curAngle, rotationDots[3]) )
        {
          transform.rotation = Quaternion.Euler(rotationDots[2]);  
        }
        else
        if( V3Equal(curAngle, rotationDots[2]) )
        {
          transform.rotation = Quaternion.Euler(rotationDots[1]);  
        }
        else
        if( V3Equal(curAngle, rotationDots[1]) )
        {
          transform.rotation = Quaternion.Euler(rotationDots[0]);  
        }
        else
        if( V3Equal(curAngle, rotationDots[0]) )
        {
          transform.rotation = Quaternion.Euler(rotationDots[7]);  
        }
        
        yield return new WaitForSeconds(.1f);    
        rotating = false;
    }
    
     /// <summary>
     /// Two angle triples count as equal when their squared difference is at most 0.00001, a total
     /// difference of about 0.0032 degrees; wrapped forms such as 360 and 0 do not match.
     /// </summary>
     public bool V3Equal(Vector3 a, Vector3 b){  
     return 
     Vector3.SqrMagnitude( a - b) <= 0.00001; 
     }
}
