/*
 * Plays the ending cutscene: the ship arrives, hands over its disc, talks in speech balloons and
 * explodes, and the game then returns to the first scene. Start hides the ship and engine
 * particles, zeroes the panel alphas, logs a start event and runs three coroutines: the
 * skip-button timer, the opening sequence and an engine-particle poll. Dialogue flows through
 * ShowText, whose textToShow counter picks the next balloon, so lines appear in call order across
 * coroutines. The 2 + 4 + 14 + 5 calls in the four sequence coroutines cover cases 1 to 25 when
 * run in that order. Update starts RipShip when GetTrigger.ripShip is raised.
 */
using UnityEngine;
using System.Collections;

public class OutroAnime : MonoBehaviour {

	public GameObject[] animationObjects;
	public GameObject engineParticles;
	public GameObject[] BALLOONS;
	public UIPanelAlpha[] balloonAlphas;
	/// <summary>
	/// Next dialogue case for ShowText; it starts at 1 and grows by one on every call.
	/// </summary>
	private int textToShow = 1;
	private int balloonStyle = 1;
	public GameObject[] talkingObjects;
	/// <summary>
	/// Index into talkingObjects for the speaker that flickers during fade-ins; it stays set until
	/// a later case changes it.
	/// </summary>
	private int talkingActorNumber;
	public GameObject skipButton;
	public GameObject teleportAnime;
	public GameObject infoTextObject;
	public UILabel infoLabel;
	public GameObject camera2D;
	public Transform explosionPrefab;
	public GameObject tvEnding;



	void Start (){
		MenuButtons.menuMusic = true;
		MainMenu.IN_MENU = true;
		animationObjects[0].gameObject.active = false;
		engineParticles.gameObject.active = false;
		foreach (UIPanelAlpha alpha in balloonAlphas)
			alpha.alpha = 0f;
		NParseEvent.OnMovie("Outro_Start");
		StartCoroutine(ShowSkipButton());
		StartCoroutine(ShowPlayerAndStartSpeech());
		StartCoroutine(EnginePlay());
	}

	void Update (){

		// The flag is cleared before starting, so one raise starts RipShip only once.
		if (GetTrigger.ripShip == true) {
			GetTrigger.ripShip = false;
			StartCoroutine(RipShip());
		}
				
	}

	/// <summary>
	/// Teleports the ship in, shows two balloons, flies it down and drops its disc. It then types
	/// the decryption messages on balloon panel 2 before moving on through the CP_2 to CP_4 tween
	/// events.
	/// </summary>
	private IEnumerator ShowPlayerAndStartSpeech(){
		yield return new WaitForSeconds(2f);
		teleportAnime.gameObject.active = true;
		SoundEngine.soundManager[9] = true;
		yield return new WaitForSeconds(0.5f);
		animationObjects[0].gameObject.active = true;
		yield return new WaitForSeconds(2f);
		ShowText();
		yield return new WaitForSeconds(3f);
		ShowText();
		yield return new WaitForSeconds(2.5f);
		iTweenEvent.GetEvent(animationObjects[0], "CP_1").Play();
		yield return new WaitForSeconds(2f);
		iTweenEvent.GetEvent(animationObjects[0], "LookUp").Play();
		yield return new WaitForSeconds(1f);
		iTweenEvent.GetEvent(animationObjects[0], "MoveDown").Play();
		yield return new WaitForSeconds(1);
		PlayerAI.obj = PlayerAI.OBJ.DROP_CONTAINER;
		SoundEngine.soundManager[1] = true;
		yield return new WaitForSeconds(1f);
		// Fades panel 2 in by 0.1 every 0.05 s, about half a second, then pins alpha to exactly 1
		// to absorb float drift.
		while (balloonAlphas[2].alpha < 1f){			
			balloonAlphas[2].transform.gameObject.active = true;
			balloonAlphas[2].alpha += 0.1f;
			yield return new WaitForSeconds(0.05f);
		}
		balloonAlphas[2].alpha = 1f;
		yield return new WaitForSeconds(0.5f);
		// Each info line is swapped in with the label briefly deactivated, and a new
		// TypewriterEffect component is added to the info object for each of the four lines.
		infoLabel.gameObject.active = false;
		infoLabel.text = "All data discs decrypted";
		infoLabel.gameObject.active = true;
		infoTextObject.AddComponent<TypewriterEffect>();
		yield return new WaitForSeconds(3f);
		infoTextObject.AddComponent<TypewriterEffect>();
		infoLabel.gameObject.active = false;
		infoLabel.text = "Master key is...";
		infoLabel.gameObject.active = true;
		yield return new WaitForSeconds(3f);
		infoTextObject.AddComponent<TypewriterEffect>();
		infoLabel.gameObject.active = false;
		infoLabel.text = "C.E.L.A.N.I-673";
		infoLabel.gameObject.active = true;
		yield return new WaitForSeconds(4);
		infoTextObject.AddComponent<TypewriterEffect>();
		infoLabel.gameObject.active = false;
		infoLabel.text = "Initializing door opening protocol...";
		infoLabel.gameObject.active = true;
		yield return new WaitForSeconds(3f);
		// Fades out by 0.2 per step, five steps, then pins alpha to 0.
		while (balloonAlphas[2].alpha > 0f){			
			balloonAlphas[2].alpha -= 0.2f;
			yield return new WaitForSeconds(0.05f);
		}
		balloonAlphas[2].alpha = 0f;
		yield return new WaitForSeconds(0.5f);
		// PromoFin's Update starts its door-light sequence when this counter equals 1.
		LevelLogic.containersCollected++;
		yield return new WaitForSeconds(0.5f);
		iTweenEvent.GetEvent(animationObjects[0], "CP_2").Play();
		yield return new WaitForSeconds(0.5f);
		iTweenEvent.GetEvent(animationObjects[0], "LookLeft").Play();
		yield return new WaitForSeconds(1f);
		iTweenEvent.GetEvent(animationObjects[0], "CP_3").Play();
		yield return new WaitForSeconds(0.5f);
		iTweenEvent.GetEvent(animationObjects[0], "LookLeftAgain").Play();
		yield return new WaitForSeconds(2f);
		iTweenEvent.GetEvent(animationObjects[0], "CP_4").Play();
	}
	
	private IEnumerator TalkToSuperComp(){
		yield return new WaitForSeconds(1f);
		ShowText();
		yield return new WaitForSeconds(5f);
		ShowText();
		yield return new WaitForSeconds(2f);
		ShowText();
		yield return new WaitForSeconds(2f);
		ShowText();
		yield return new WaitForSeconds(2f);
		iTweenEvent.GetEvent(animationObjects[0], "RotToSC").Play();
	}

	private IEnumerator TalkToSCafterRot(){
		ShowText();
		yield return new WaitForSeconds(5f);
		ShowText();
		yield return new WaitForSeconds(3f);
		ShowText();
		yield return new WaitForSeconds(3f);
		ShowText();
		yield return new WaitForSeconds(5f);
		ShowText();
		yield return new WaitForSeconds(3f);
		ShowText();
		yield return new WaitForSeconds(3f);
		ShowText();
		yield return new WaitForSeconds(3f);
		ShowText();
		yield return new WaitForSeconds(4f);
		ShowText();
		yield return new WaitForSeconds(3f);
		ShowText();
		yield return new WaitForSeconds(3f);
		ShowText();
		yield return new WaitForSeconds(3f);
		ShowText();
		yield return new WaitForSeconds(5f);
		ShowText();
		yield return new WaitForSeconds(3f);
		iTweenEvent.GetEvent(animationObjects[0], "RotToRIP").Play();
		yield return new WaitForSeconds(2f);
		ShowText();
		yield return new WaitForSeconds(3f);
		iTweenEvent.GetEvent(animationObjects[0], "CP_5").Play();
	}

	private IEnumerator RipShip(){
		animationObjects[0].gameObject.active = false;
		SoundEngine.soundManager[2] = true;
		// The explosion spawns at the ship's position, one unit nearer on z, with the ship's
		// rotation.
		Instantiate(explosionPrefab, new Vector3(animationObjects[0].transform.position.x, animationObjects[0].transform.position.y, animationObjects[0].transform.position.z - 1f), animationObjects[0].transform.rotation);
		iTweenEvent.GetEvent(camera2D, "Camera Shaking").Play();
		yield return new WaitForSeconds(5f);
		ShowText();
		yield return new WaitForSeconds(3f);
		ShowText();
		yield return new WaitForSeconds(3f);
		ShowText();
		yield return new WaitForSeconds(4f);
		ShowText();
		yield return new WaitForSeconds(3f);
		ShowText();
		yield return new WaitForSeconds(3f);
		// Stops the second AudioSource on the LevelLogic object, so that object must carry at
		// least two.
		AudioSource[] aSources = GameObject.Find("LevelLogic").GetComponents<AudioSource>();
		aSources[1].Stop();
		tvEnding.gameObject.active = true;
		SoundEngine.soundManager[11] = true;
		NParseEvent.OnMovie("Outro_Finish");
		yield return new WaitForSeconds(3.5f);
		// Loads the first scene in the build order; SkipMovie loads the menu by name instead.
		Application.LoadLevel(0);
	}

	/// <summary>
	/// Polls every 0.2 s and shows engine particles while any iTween runs on the ship. The loop
	/// ends only when the coroutine stops along with this object.
	/// </summary>
	private IEnumerator EnginePlay(){
		while (true){
			yield return new WaitForSeconds(0.2f);
			if (iTween.Count(animationObjects[0]) > 0)
				engineParticles.gameObject.active = true;
			else
				engineParticles.gameObject.active = false;
		}
	}

	/// <summary>
	/// Case n shows balloon n - 1 for the listed hold time. Cases 4, 5, 8, 9, 11, 15 to 19 and 21
	/// switch the speaker. Values past 25 show nothing but still advance the counter.
	/// </summary>
	private void ShowText(){
		switch (textToShow){
			case 1:	
				StartCoroutine(BalloonSmoothShow(0, 2f));
				break;
			case 2:	
				StartCoroutine(BalloonSmoothShow(1, 2f));
				break;
			case 3:	
				StartCoroutine(BalloonSmoothShow(2, 4f));
				break;				
			case 4:	
				talkingActorNumber = 1;
				StartCoroutine(BalloonSmoothShow(3, 1f));
				break;	
			case 5:	
				talkingActorNumber = 0;
				StartCoroutine(BalloonSmoothShow(4, 1f));
				break;
			case 6:	
				StartCoroutine(BalloonSmoothShow(5, 2f));
				break;
			case 7:	
				StartCoroutine(BalloonSmoothShow(6, 3f));
				break;
			case 8:	
				talkingActorNumber = 1;
				StartCoroutine(BalloonSmoothShow(7, 1f));
				break;	
			case 9:	
				talkingActorNumber = 0;
				StartCoroutine(BalloonSmoothShow(8, 2f));
				break;
			case 10:	
				StartCoroutine(BalloonSmoothShow(9, 3f));
				break;
			case 11:	
				talkingActorNumber = 1;
				StartCoroutine(BalloonSmoothShow(10, 1f));
				break;	
			case 12:	
				StartCoroutine(BalloonSmoothShow(11, 1f));
				break;
			case 13:	
				StartCoroutine(BalloonSmoothShow(12, 1f));
				break;
			case 14:	
				StartCoroutine(BalloonSmoothShow(13, 3f));
				break;
			case 15:	
				talkingActorNumber = 0;
				StartCoroutine(BalloonSmoothShow(14, 2f));
				break;
			case 16:	
				talkingActorNumber = 1;
				StartCoroutine(BalloonSmoothShow(15, 1f));
				break;
			case 17:	
				talkingActorNumber = 0;
				StartCoroutine(BalloonSmoothShow(16, 2f));
				break;
			case 18:	
				talkingActorNumber = 1;
				StartCoroutine(BalloonSmoothShow(17, 2f));
				break;
			case 19:	
				talkingActorNumber = 0;
				StartCoroutine(BalloonSmoothShow(18, 2f));
				break;
			case 20:	
				StartCoroutine(BalloonSmoothShow(19, 2f));
				break;				
			case 21:	
				talkingActorNumber = 1;
				StartCoroutine(BalloonSmoothShow(20, 1f));
				break;
			case 22:	
				StartCoroutine(BalloonSmoothShow(21, 1f));
				break;
			case 23:	
				StartCoroutine(BalloonSmoothShow(22, 3f));
				break;
			case 24:	
				StartCoroutine(BalloonSmoothShow(23, 1f));
				break;
			case 25:	
				StartCoroutine(BalloonSmoothShow(24, 2f));
				break;
		}
		textToShow++;
	}

	/// <summary>
	/// Starts from alpha 0 and raises it by 0.1 every 0.01 s, toggling the current speaker's object
	/// each step so that it flickers. The speaker index is read on each step, so a later ShowText
	/// can change it mid-fade. After pinning alpha to 1 and hiding the speaker, it holds for
	/// _timeToShow seconds. It then lowers alpha by 0.2 every 0.05 s from curAlpha and deactivates
	/// the balloon.
	/// </summary>
	private IEnumerator BalloonSmoothShow(int _balloonNumberToShow, float _timeToShow){
		BALLOONS[_balloonNumberToShow].GetComponent<Renderer>().material.SetAlpha(0f);
		float curAlpha = BALLOONS[_balloonNumberToShow].GetComponent<Renderer>().material.color.a;
		while (BALLOONS[_balloonNumberToShow].GetComponent<Renderer>().material.color.a < 1f){
			BALLOONS[_balloonNumberToShow].transform.gameObject.active = true;
			BALLOONS[_balloonNumberToShow].GetComponent<Renderer>().material.SetAlpha(curAlpha += 0.1f);
			talkingObjects[talkingActorNumber].gameObject.active = !talkingObjects[talkingActorNumber].gameObject.active;
			yield return new WaitForSeconds(0.01f);
		}
		BALLOONS[_balloonNumberToShow].GetComponent<Renderer>().material.SetAlpha(1f);
		talkingObjects[talkingActorNumber].gameObject.active = false;
		yield return new WaitForSeconds(_timeToShow);
		while (BALLOONS[_balloonNumberToShow].GetComponent<Renderer>().material.color.a > 0f){
			BALLOONS[_balloonNumberToShow].GetComponent<Renderer>().material.SetAlpha(curAlpha -= 0.2f);
			yield return new WaitForSeconds(0.05f);
		}
		BALLOONS[_balloonNumberToShow].GetComponent<Renderer>().material.SetAlpha(0f);
		BALLOONS[_balloonNumberToShow].transform.gameObject.active = false;
	}

	/// <summary>
	/// Logs a skip event, then loads the menu scene by name.
	/// </summary>
	private void SkipMovie(){
		NParseEvent.OnMovie("Outro_Skip");
		Application.LoadLevel("_Menu");
	}

	/// <summary>
	/// Reveals the skip button after 10 seconds and plays its SkipMovie tween event.
	/// </summary>
	private IEnumerator ShowSkipButton(){		
		yield return new WaitForSeconds(10);
		skipButton.gameObject.active = true;
		iTweenEvent.GetEvent(skipButton, "SkipMovie").Play();
	}
}
