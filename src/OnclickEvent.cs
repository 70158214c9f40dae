/*
 * When OnClick runs, it sends functionName with intParameter to every component on the receiver
 * object.
 */
using UnityEngine;

public class OnclickEvent : MonoBehaviour {
    public GameObject receiver;

    public string functionName;

    public int intParameter;
 
     void OnClick () 
	 {
         receiver.SendMessage(functionName, intParameter);
     }
 }
