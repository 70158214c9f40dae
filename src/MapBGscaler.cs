/*
 * Sets the tiling of the background material on this object's MeshRenderer once, in Awake, from
 * the build index of the loaded scene, so each level's background repeats a level-specific number
 * of times.
 */
using UnityEngine;

public class MapBGscaler : MonoBehaviour {

	private MeshRenderer bgRenderer;
	private int tilingSize;

	void Awake () {

		BGScale ();
	}

	private void BGScale () {
		
		bgRenderer = gameObject.GetComponent<MeshRenderer>();


		// Build indices that are not listed, such as 7, 9, 12, 16, 19 or anything above 21, fall
		// to the default of 25.
		switch (Application.loadedLevel) {
		case 0: tilingSize = 13; break;
		case 1: tilingSize = 12; break;
		case 2: tilingSize = 15; break;
		case 3: tilingSize = 15; break;
		case 4: tilingSize = 20; break;
		case 5: tilingSize = 25; break;
		case 6: tilingSize = 17; break;
		case 8: tilingSize = 12; break;
		case 10: tilingSize = 15; break;
		case 11: tilingSize = 20; break;
		case 13: tilingSize = 25; break;
		case 14: tilingSize = 20; break;
		case 15: tilingSize = 40; break;
		case 17: tilingSize = 20; break;
		case 18: tilingSize = 40; break;
		case 20: tilingSize = 28; break;
		case 21: tilingSize = 13; break;
		default : tilingSize = 25; break;
		}

		// Some levels widen only the horizontal count: level 8 gives 12 → (36, 12), and levels 10,
		// 11, 14 and 21 double it, so level 11 gives 20 → (40, 20).
		if (Application.loadedLevel == 8) {
			bgRenderer.material.mainTextureScale = new Vector2 (tilingSize * 3, tilingSize);
		} else if (Application.loadedLevel == 10 || Application.loadedLevel == 11 || Application.loadedLevel == 14 || Application.loadedLevel == 21) {
			bgRenderer.material.mainTextureScale = new Vector2 (tilingSize * 2, tilingSize);
		} else {
			bgRenderer.material.mainTextureScale = new Vector2 (tilingSize, tilingSize);
	}
		
}
}
