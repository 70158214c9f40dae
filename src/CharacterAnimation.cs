/*
 * Plays all 16 frames of an 8-by-2 sheet while D is held; otherwise it shows frame zero.
 */
using UnityEngine;

public class CharacterAnimation : MonoBehaviour {

	void Update () {
		AniSprite t = GetComponent<AniSprite>();

		if (Input.GetKey("d"))
			t.aniSprite(8, 2, 0, 0, 16, 12);
		else
		{
			t.aniSprite(8, 2, 0, 0, 1, 12);            
		}

	}
}
