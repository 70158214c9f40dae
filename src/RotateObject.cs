/*
 * Runs a 20-round test in which each round caps the frame rate at 30 or 60 and the player guesses
 * which, while the object spins so the motion shows. Update draws each round's rate without
 * replacement from a pool of ten false and ten true entries, so each rate comes up ten times.
 * OnGUI records a guess and sets switchTest. Update then starts Timer, which covers the view with
 * fadeToBlack for one second and requests the next draw. The flags getRandom, choseFPS and endTest
 * keep this cycle in order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RotateObject : MonoBehaviour
{
	public float rotateSpeed = 1f;

	public Transform fadeToBlack;

	bool limitFPS = true;
	bool getRandom = true;
	bool startPressed;
	bool choseFPS;
	bool switchTest;
	bool endTest;

	/// <summary>
	/// Pool of remaining rates: true means a 30 FPS cap and false means 60. Start fills it with ten
	/// of each.
	/// </summary>
	List<bool> pseudoRandom = new List<bool>();

	int randomNumber;
	int testNumber;
	int guessed;

	void Start ()
	{
		for (int i = 0; i < 10; i++) {
			pseudoRandom.Add (false);
			pseudoRandom.Add (true);
		}

		fadeToBlack.GetComponent<Renderer> ().enabled = true;
	}

	void Update ()
	{
		gameObject.transform.Rotate (Vector3.forward * Time.deltaTime * rotateSpeed, Space.World);

		if (testNumber == 21) {
			endTest = true;		
		}

		// Set every frame, so a rate drawn further down in this Update takes effect on the next
		// frame.
		if (limitFPS) {
			Application.targetFrameRate = 30; 

		} else {
			Application.targetFrameRate = 60; 
		}

		if (getRandom && !endTest) {
			// The integer Random.Range excludes Count, so the index is always valid, and removing
			// the entry makes each draw without replacement.
			randomNumber = Random.Range (0, pseudoRandom.Count);
			limitFPS = pseudoRandom [randomNumber];

			pseudoRandom.RemoveAt (randomNumber);

			getRandom = false;
		}
			
		// This is deferred from OnGUI so the coroutine starts once per guess; the getRandom it
		// sets is acted on in the next Update.
		if (switchTest) {
			switchTest = false;
			StartCoroutine ("Timer");	
		}
	}

	void OnGUI ()
	{
		if (!startPressed) {
			GUI.Label (new Rect (10, 460, 500, 20), "Eye FPS Test 2.0");

			if (GUI.Button (new Rect (Screen.width * 0.5F - 40, Screen.height * 0.5F - 15, 80, 30), "Start Test!")) {
				fadeToBlack.GetComponent<Renderer> ().enabled = false;
				startPressed = true;
				choseFPS = true;
			}

		}

		if (startPressed && !endTest) {
			GUILayout.Box ("TEST: " + testNumber + "/20");
		}

		if (choseFPS && !endTest) {
			GUI.Box (new Rect (650, 390, 90, 25), "Guess FPS");

			if (GUI.Button (new Rect (640, 420, 50, 50), "30")) {
				testNumber++;
				switchTest = true;

				// The guess is scored against the cap in force now, before the next draw changes
				// it.
				if (Application.targetFrameRate == 30) {
					guessed++;
				}

				if (testNumber == 20) {
					endTest = true;	
				}
			}

			if (GUI.Button (new Rect (700, 420, 50, 50), "60")) {
				testNumber++;
				switchTest = true;

				if (Application.targetFrameRate == 60) {
					guessed++;
				}

				if (testNumber == 20) {
					endTest = true;	
				}
			}
		}

		if (endTest) {
			fadeToBlack.GetComponent<Renderer> ().enabled = true;

			GUI.Label (new Rect (Screen.width * 0.5F - 200, Screen.height * 0.5F - 10, 500, 20),
                    "Right answers: " + guessed.ToString () + " from 20" );

			if (guessed == 20) {
				GUI.Label (new Rect (Screen.width * 0.5F - 200, Screen.height * 0.5F + 30, 500, 20), "OMG Are you human???"); 
			} else if (guessed >= 17 && guessed < 20) {
				GUI.Label (new Rect (Screen.width * 0.5F - 200, Screen.height * 0.5F + 30, 500, 20), "PRO Skill!"); 
			} else if (guessed >= 14 && guessed < 17) {
				GUI.Label (new Rect (Screen.width * 0.5F - 200, Screen.height * 0.5F + 30, 500, 20), "Good eye"); 
			} else if (guessed >= 11 && guessed < 14) {
				GUI.Label (new Rect (Screen.width * 0.5F - 200, Screen.height * 0.5F + 30, 500, 20), "Train your eye's more"); 
			} else {
				GUI.Label (new Rect (Screen.width * 0.5F - 200, Screen.height * 0.5F + 30, 500, 20), "Hmmmmmm..."); 
			}
		}
	}

	/// <summary>
	/// Blacks out the view for a second between rounds and blocks guessing. After the last round
	/// the cover stays on.
	/// </summary>
	IEnumerator Timer ()
	{
		fadeToBlack.GetComponent<Renderer> ().enabled = true;
		choseFPS = false;
		getRandom = true;

		yield return new WaitForSeconds (1f);

		if (!endTest) {
			fadeToBlack.GetComponent<Renderer> ().enabled = false;
		}

		switchTest = false;
		choseFPS = true;
		print (guessed);
	}
}
