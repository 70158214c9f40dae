/*
 * While the on-screen PRESS button is held, eases the object toward the Euler rotation (90, 180,
 * 0) in physics steps.
 */
using UnityEngine;

public class EulerObjRotating : MonoBehaviour
{
    float rotSpeed = 5f;    
    bool isPressed = false;
    
    void FixedUpdate()
    {
        if(isPressed)
        {
          Quaternion targetRotation = Quaternion.Euler(90f,180f,0f);
          transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotSpeed);   
          isPressed = false;
        }
    }
    
    void OnGUI()
    {
        // RepeatButton is true on each GUI pass while held, and FixedUpdate clears the flag after
        // one step, so turning stops on release.
        if( GUI.RepeatButton (new Rect(Screen.width * .5f - 40f,Screen.height * .5f - 15, 80, 30), "PRESS"))
        {
            isPressed = true;
        }   
    }
    
    
}
