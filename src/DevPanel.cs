/*
 * Holds a dev_panel Transform reference; Start and Update are empty.
 */
using UnityEngine;

public class DevPanel : MonoBehaviour 
{
	public Transform dev_panel;
	
	void Start () 
	{
	}
	
	void Update () 
	{
	}
}
