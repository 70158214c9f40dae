/*
 * Colours three stacked renderers one step at a time, 0.15 s apart, driven by the static obj state
 * that any code can set. Each frame Update starts a coroutine for the current obj: with paintNext
 * false it paints the obj colour, and with paintNext true it paints back to grey and clears obj.
 * isPainting makes every start exit at once while a pass runs, so the per-frame starts do not
 * overlap. Picking up paints bottom to top; dropping a container paints top to bottom.
 */
using UnityEngine;
using System.Collections;

public class PlayerAI : MonoBehaviour
{
	public enum OBJ{GOT_RED_OBJ, GOT_GREEN_OBJ, GOT_BLUE_OBJ, GOT_YELLOW_OBJ, GOT_WHITE_OBJECT, GOT_CONTAINER, DROP_CONTAINER, NO_OBJ}
	/// <summary>
	/// Shared by all instances; only the paint-to-default coroutines reset it to NO_OBJ, which ends
	/// the cycle.
	/// </summary>
	static public OBJ obj = OBJ.NO_OBJ;
	
    private Transform topRes;
	private Transform midRes;
	private Transform botRes;
	
	/// <summary>
	/// Pause between steps: a colour pass waits three times (0.45 s), a return-to-grey pass twice
	/// (0.3 s).
	/// </summary>
	private static float timeToWait = 0.15f;
	static Color redC = new Color(1, 0.537f, 0.537f, 1);
	static Color greenC = new Color(0.537f, 1, 0.537f, 1);
	static Color blueC = new Color(0.537f, 0.537f, 1, 1);
	static Color yellowC = new Color(1, 1, 0.537f, 1);
	static Color containerC = new Color(0.596f, 0.321f, 0.93f, 1);
	static Color defaultC = new Color(0.8f, 0.8f, 0.8f, 1);
	
	/// <summary>
	/// Static toggle that picks which pass runs next: false paints the colour, true paints grey;
	/// Start resets it.
	/// </summary>
	public static bool paintNext;
	public bool testColors;
	public Color testTop;
	public Color testMid;
	public Color testBot;

	void Start () 
	{
		topRes = transform.Find("Res/top_res");
		midRes = transform.Find("Res/mid_res");
		botRes = transform.Find("Res/bot_res");
		paintNext = false;
    }

	bool isPainting;

    void Update()
    {
		if (testColors)
		{
			topRes.GetComponent<Renderer>().material.color = testTop;
			midRes.GetComponent<Renderer>().material.color = testMid;
			botRes.GetComponent<Renderer>().material.color = testBot;
		}
		
		// NO_OBJ has no case, so nothing starts.
		switch (obj)
		{
			case OBJ.GOT_RED_OBJ:
			if (!paintNext) StartCoroutine(PaintUp(redC));
			else StartCoroutine(PaintToDefaultUp());
			break;
			
			case OBJ.GOT_GREEN_OBJ:
			if (!paintNext) StartCoroutine(PaintUp(greenC));
			else StartCoroutine(PaintToDefaultUp());
			break;
			
			case OBJ.GOT_BLUE_OBJ:
			if (!paintNext) StartCoroutine(PaintUp(blueC));
			else StartCoroutine(PaintToDefaultUp());
			break;
			
			case OBJ.GOT_YELLOW_OBJ:
			if (!paintNext) StartCoroutine(PaintUp(yellowC));
			else StartCoroutine(PaintToDefaultUp());
			break;
			
			case OBJ.GOT_WHITE_OBJECT:
			if (!paintNext) StartCoroutine(PaintUp(Color.white));
			else StartCoroutine(PaintToDefaultUp());
			break;
			
			case OBJ.GOT_CONTAINER:
			if (!paintNext) StartCoroutine(PaintUp(containerC));
			else StartCoroutine(PaintToDefaultUp());
			break;
			
			case OBJ.DROP_CONTAINER:
			if (!paintNext) StartCoroutine(PaintDown(containerC));
			else StartCoroutine(PaintToDefaultDown());
			break;
		}
	}
	
	IEnumerator PaintUp(Color color)
	{
		if (isPainting) yield break;
		isPainting = true;
		botRes.GetComponent<Renderer>().material.color = color;
		yield return new WaitForSeconds(timeToWait);
		midRes.GetComponent<Renderer>().material.color = color;
		yield return new WaitForSeconds(timeToWait);
		topRes.GetComponent<Renderer>().material.color = color;
		yield return new WaitForSeconds(timeToWait);
		// Example for GOT_RED_OBJ: bottom, middle and top turn red by 0.3 s; after 0.45 s the next
		// frame starts the grey pass, because obj is still set.
		paintNext = true;
		isPainting = false;
	}

	IEnumerator PaintDown(Color color)
	{
		if (isPainting) yield break;
		isPainting = true;
		topRes.GetComponent<Renderer>().material.color = color;
		yield return new WaitForSeconds(timeToWait);
		midRes.GetComponent<Renderer>().material.color = color;
		yield return new WaitForSeconds(timeToWait);
		botRes.GetComponent<Renderer>().material.color = color;
		yield return new WaitForSeconds(timeToWait);
		paintNext = true;
		isPainting = false;
	}
	
	IEnumerator PaintToDefaultUp()
	{
		if (isPainting) yield break;
		isPainting = true;
		botRes.GetComponent<Renderer>().material.color = defaultC;
		yield return new WaitForSeconds(timeToWait);
		midRes.GetComponent<Renderer>().material.color = defaultC;
		yield return new WaitForSeconds(timeToWait);
		topRes.GetComponent<Renderer>().material.color = defaultC;
		paintNext = false;
		// Without this, Update would begin a new colour pass the next frame.
		obj = OBJ.NO_OBJ;
		isPainting = false;
	}
	
	IEnumerator PaintToDefaultDown()
	{
		if (isPainting) yield break;
		isPainting = true;
		topRes.GetComponent<Renderer>().material.color = defaultC;
		yield return new WaitForSeconds(timeToWait);
		midRes.GetComponent<Renderer>().material.color = defaultC;
		yield return new WaitForSeconds(timeToWait);
		botRes.GetComponent<Renderer>().material.color = defaultC;
		paintNext = false;
		obj = OBJ.NO_OBJ;
		isPainting = false;
	}
}
