/*
 * Every 0.2 s, marks each of zoneObjects as close when it lies within about 26.5 units of the
 * player (squared distance under 700) and publishes the result in the static closeZones that
 * ObjectPool reads. closeZones has seven slots, so zoneObjects may hold at most seven entries,
 * with index i matching Zone(i+1).
 */
using UnityEngine;
using System.Collections;

public class ZoneInstantiator : MonoBehaviour 
{  	
	public static bool[] closeZones = new bool[7];
	private Transform target;
	public Transform[] zoneObjects;
	private int targetNumber;
	
	
	void Awake()
	{
	 target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
	 for(int i = 0; i < closeZones.Length; i++)
	 {
		closeZones[i] = false;		
	 }
	 
	 StartCoroutine(NUpdate());
	}
	
	IEnumerator NUpdate()
	{
	 while(true)
     {		 		  
		  FindCloseZones(zoneObjects);
		   
		  yield return new WaitForSeconds(.2f);
	 }
	}
	
	private void FindCloseZones(Transform[] targets)
	{	  
	  for(int i = 0; i < targets.Length; i++)
	  {		  
		float nDistSqr = (zoneObjects[i].position - target.position).sqrMagnitude;
	
		if(nDistSqr < 700)
		{
			// zone is close
			closeZones[i] = true;
		}
		else
		{
			//zone is far
			closeZones[i] = false;
		}
	  }
	}

}
