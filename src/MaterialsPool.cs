/*
 * Holds balloon textures that OverwriteMaterial reads by index; Start and Update do nothing.
 */
using UnityEngine;

public class MaterialsPool : MonoBehaviour {
	
	public Texture2D[] balloonTextures;
		
	void Start () {
	
	}
	
	void Update () {
	
	}
}
