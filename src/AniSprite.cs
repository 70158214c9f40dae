/*
 * Selects a sprite-sheet cell from elapsed time and aims the main and _BumpMap textures at it.
 */
using UnityEngine;

public class AniSprite : MonoBehaviour {
	public void aniSprite(int columnSize, int rowSize, int colFrameStart, int rowFrameStart, int totalFrames, float framesPerSecond){
		int index = (int)((Time.time * framesPerSecond));
		index = index % totalFrames;
		int colFrames = index % columnSize;
		int rowFrames = index / columnSize;

		Vector2 size = new Vector2(1.0f / columnSize, 1.0f / rowSize);
		// V grows upward, so rows count from the top: with 8 columns and 2 rows, frame 14 gives
		// column 6, row 1 and offset (0.75, 0).
		Vector2 offset = new Vector2((colFrames + colFrameStart) * size.x, 1.0f - size.y - (rowFrames + rowFrameStart) * size.y);

		GetComponent<Renderer>().material.mainTextureOffset = offset;
		GetComponent<Renderer>().material.mainTextureScale = size;
		GetComponent<Renderer>().material.SetTextureOffset("_BumpMap", offset);
		GetComponent<Renderer>().material.SetTextureScale("_BumpMap", size);
	}
}
