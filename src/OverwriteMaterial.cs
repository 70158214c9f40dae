/*
 * On start, sets this renderer's main texture from the MaterialsPool on _ANIMATOR, taking
 * textureNumber as a one-based index.
 */
using UnityEngine;

public class OverwriteMaterial: MonoBehaviour{
	
	private MaterialsPool texture;
	public int textureNumber;
	
	void Start(){
		texture = GameObject.Find("_ANIMATOR").GetComponent<MaterialsPool>();
		GetComponent<Renderer>().material.mainTexture = texture.balloonTextures [textureNumber-1];
	}
	
}
