/*
 * Scrolls credits upward after a two-second wait each time the object is enabled. OnEnable resets
 * it to the y recorded in Awake and starts a one-second counter. Once the counter reaches 2,
 * Update moves it up until y passes 2.45, then jumps it to 0.4548536 and repeats.
 */
using UnityEngine;
using System.Collections;

public class ScrollableCredits : MonoBehaviour {
	
	private float scrollSpeed = 18;
	private float _originalPosition;
	private float _objCurrPosition;
	private float _objStartPosition = 0.4548536f;
	private float _objEndPosition = 2.45f;
	
	void Awake()
    {
        _originalPosition = transform.position.y;
    }

    void OnEnable()
    {
       
        nTimer = 0;
        StartCoroutine(Timer());
        
      nScrolStart = false;
      transform.position = new Vector3(transform.position.x, _originalPosition,transform.position.z);
    }
    
	private bool nScrolStart;
	private int nTimer;
	

	// Update is called once per frame
	void Update () 
	{	
		if(nTimer >= 2 && !nScrolStart )
		{
			nScrolStart = true;
		}
		
		if( nScrolStart == true  )
		{
			ScrollCredits();
		}
	}
	
	private void ScrollCredits()
	{
	   _objCurrPosition = transform.position.y;
	   if(_objCurrPosition <= _objEndPosition )
	   {
	     // Dividing by scrollSpeed means a larger value scrolls slower; with 18 the text rises
	     // about 0.056 units per second.
	     transform.Translate(Vector3.up * Time.deltaTime / scrollSpeed, Space.World);
	   }
      
      else
      {
        transform.position = new Vector3(transform.position.x, _objStartPosition,transform.position.z);
      }  
	   
	}	
	
	 IEnumerator Timer()
    {
        while(true)
        {
            yield return new WaitForSeconds(1f); 
            nTimer++;       
        }
    }
    
    
    
    
    
}
