/*
 * Plays a scripted intro cutscene. Start launches timed coroutines that move a ship through iTween
 * events on animationObjects[0], show engine particles while it moves, and reveal a skip button.
 * ShowText advances the dialogue one numbered line at a time and starts BalloonSmoothShow to fade
 * that speaker's balloon in and out, while Update reapplies the layout for the current
 * balloonStyle. LookAround, RoomSpeech and NextCheckPoint chain lines and ship moves through the
 * speechRoomPart flags. The intro ends, finished or skipped, by loading scene tempLevel.
 */
using UnityEngine;
using System.Collections;
using Parse;

public class IntroAnimation : MonoBehaviour {
	
	public GameObject[] animationObjects;
	public GameObject engineParticles;
	/// <summary>
	/// balloonText, balloonAlphas and talkingObjects are parallel arrays indexed by speaker, and
	/// ShowText uses indices 0 to 3.
	/// </summary>
	public UILabel[]   balloonText;
	public UIPanelAlpha[] balloonAlphas;
	public GameObject[] talkingObjects;
	/// <summary>
	/// One-based number of the next dialogue line; ShowText reads it, then increments it, so calls
	/// past 21 show nothing.
	/// </summary>
	private int textToShow = 1;
	private bool crossroadLook;
	public Transform[] playerBalloon;
	public Transform[] kingBalloon;
	/// <summary>
	/// Selects the layout in ActorBallonTransform; values outside 1 to 15 leave the balloons where
	/// they are.
	/// </summary>
	private int balloonStyle = 1;	
	private bool speechRoomPart1;
	private bool speechRoomPart2;
	private bool speechRoomPart3;
	/// <summary>
	/// Scene index loaded on finish or skip; it is static, so its value must be in place before
	/// either path runs.
	/// </summary>
	public static int tempLevel;	
	public GameObject skipButton;
	public GameObject teleportAnime;
	
	void Start () {
	SoundEngine.soundManager[10] = true;
		
		StartCoroutine(StartToMoveShip());
	
		engineParticles.gameObject.active = false;
		StartCoroutine(EnginePlay());
	
		
		foreach( UIPanelAlpha alpha in balloonAlphas){
			alpha.alpha = 0;
		}
		
		speechRoomPart1 =  true;
		
		NParseEvent.OnMovie("Intro_Start");
		
		StartCoroutine(ShowSkipButton());
	}
	
	void Update ()
	{
		// Layout is rewritten every frame, so any other change to these balloon transforms is
		// overwritten until balloonStyle changes.
		ActorBallonTransform();
	}
	
	IEnumerator StartToMoveShip(){
		yield return  new WaitForSeconds(1.1f);
		iTweenEvent.GetEvent(animationObjects[0], "CP_1").Play();
	}
		
	/// <summary>
	/// Polls every 0.2 seconds for the component's lifetime, so the particles can lag a tween's
	/// start or end by up to 0.2 seconds.
	/// </summary>
	IEnumerator EnginePlay(){		
		while(true){			
			yield return new WaitForSeconds(0.2f);	
				if(iTween.Count(animationObjects[0]) > 0){
					engineParticles.gameObject.active = true;
				}
				else{					 
					engineParticles.gameObject.active = false;
				}
		}
	}
	
	/// <summary>
	/// Styles 1, 2, 6, 8, 11 and 14 move playerBalloon and the rest move kingBalloon; ShowText
	/// pairs the former with balloonText[0] and the latter with balloonText[1]. The two-argument
	/// Vector3 scales set z to 0.
	/// </summary>
	void ActorBallonTransform(){
		switch (balloonStyle){
			case 1:
				playerBalloon[0].localPosition = new Vector3(-61, 83, 0);
				playerBalloon[1].localPosition = new Vector3(10.3f, -6.9f, 0);
				playerBalloon[1].localScale    =  new Vector3(50, 25);
				playerBalloon[2].localPosition = new Vector3(13.1f, -7.6f, -5);
				break;
			case 2:
				playerBalloon[0].localPosition = new Vector3(-137.5f, 115, 0);
				playerBalloon[1].localPosition = new Vector3(27.1f, -12, 0);
				playerBalloon[1].localScale    =  new Vector3(84.3f, 34.4f);
				playerBalloon[2].localPosition = new Vector3(32.3f, -11.7f, -5);
				break;
			case 3:		
				kingBalloon[0].localPosition = new Vector3(-138.8f, 66.2f, 0); 
				kingBalloon[1].localPosition = new Vector3(24.8f, -9.8f, 0); 
				kingBalloon[1].localScale    = new Vector3(71.1f, 34.4f); 
				kingBalloon[2].localPosition = new Vector3(27.6f, -8.1f, -5); 
				break;
			case 4:		
				kingBalloon[0].localPosition = new Vector3(-162.7f, 66.2f, 0); 
				kingBalloon[1].localPosition = new Vector3(27.3f, -9.8f, 0); 
				kingBalloon[1].localScale    =  new Vector3(76.1f, 34.4f);  
				kingBalloon[2].localPosition = new Vector3(31.9f, -8.1f, -5); 
				break;
			case 5:		
				kingBalloon[0].localPosition = new Vector3(-227.4f, 66.2f, 0); 
				kingBalloon[1].localPosition = new Vector3(37.1f, -9.8f, 0); 
				kingBalloon[1].localScale    = new Vector3(96.3f, 34.4f); 
				kingBalloon[2].localPosition = new Vector3(43.6f, -8.1f, -5); 
				break;
			case 6:		
				playerBalloon[0].localPosition = new Vector3(-559.7f,-112.8f, 0);
				playerBalloon[1].localPosition = new Vector3(8.6f, -17.9f, 0);
				playerBalloon[1].localScale    =  new Vector3(46.6f, 47.3f); 
				playerBalloon[2].localPosition = new Vector3(12.7f, -17, -5);
				break;
			case 7:		
				kingBalloon[0].localPosition = new Vector3(-318, 146.2f, 0); 
				kingBalloon[1].localPosition = new Vector3(49.4f, -17.4f, 0); 
				kingBalloon[1].localScale    = new Vector3(121.2f, 50.3f); 
				kingBalloon[2].localPosition = new Vector3(55.7f, -15.9f, -5); 
				break;
			case 8:		
				playerBalloon[0].localPosition = new Vector3(-495.1f, 3, 0);
				playerBalloon[1].localPosition = new Vector3(22.1f, -17.9f, 0);
				playerBalloon[1].localScale    =  new Vector3(74.8f, 47.3f);
				playerBalloon[2].localPosition = new Vector3(27.3f, -17, -5);
				break;
			case 9:		
				kingBalloon[0].localPosition = new Vector3(-342.6f, 146.2f, 0); 
				kingBalloon[1].localPosition = new Vector3(53.5f, -17.4f, 0); 
				kingBalloon[1].localScale    = new Vector3(128.7f, 50.3f); 
				kingBalloon[2].localPosition = new Vector3(61.8f, -15.9f, -5); 
				break;
			case 10: 
				kingBalloon[0].localPosition = new Vector3(-464.9f, 125.8f, 0);
				kingBalloon[1].localPosition = new Vector3(70.2f, -16.1f, 0);
				kingBalloon[1].localScale    = new Vector3(166.2f, 46.6f); 
				kingBalloon[2].localPosition = new Vector3(78.7f, -15.5f, -5);
				break;
			case 11:		
				playerBalloon[0].localPosition = new Vector3(-600, -42.7f, 0);
				playerBalloon[1].localPosition = new Vector3(45f, -10.1f, 0);
				playerBalloon[1].localScale    = new Vector3(120.6f, 31);  
				playerBalloon[2].localPosition = new Vector3(52.9f, -9.5f, -5);
				break;
			case 12:				 
				kingBalloon[0].localPosition = new Vector3(-245.1f, 122.5f, 0);
				kingBalloon[1].localPosition = new Vector3(38.9f, -16.2f, 0);
				kingBalloon[1].localScale    =  new Vector3(99.9f, 46.9f); 
				kingBalloon[2].localPosition = new Vector3(45.6f, -15.4f, -5);
				break;
			case 13:
				kingBalloon[0].localPosition = new Vector3(-225.1f, 122.5f, 0);
				kingBalloon[1].localPosition = new Vector3(34.9f,   -15.4f, 0);
				kingBalloon[1].localScale    =  new Vector3(91.6f, 45.3f); 
				kingBalloon[2].localPosition = new Vector3(40.7f, -15.4f, -5);
				break;
			case 14:			
				playerBalloon[0].localPosition = new Vector3(-552.9f, 5, 0);
				playerBalloon[1].localPosition = new Vector3(35.8f, -18.8f, 0);
				playerBalloon[1].localScale    = new Vector3(102.4f, 48.3f); 
				playerBalloon[2].localPosition = new Vector3(43, -18.3f, -5);
				break;
			case 15:			
				kingBalloon[0].localPosition = new Vector3(-192.2f, 37.4f, 0); 
				kingBalloon[1].localPosition = new Vector3(31, -6.2f, 0);
				kingBalloon[1].localScale    =  new Vector3(83.9f, 26.1f);
				kingBalloon[2].localPosition = new Vector3(35.8f, -7, -5);
				break;
		}
	}
	
	void ShowText(){
		switch (textToShow){
		case 1:
			balloonStyle = 1;
			balloonText[0].text = "Ehm...";
			StartCoroutine(BalloonSmoothShow(0, 2.0f));
			crossroadLook = true;
			break;
		case 2: 
			balloonStyle = 2;
			balloonText[0].text = "What the...";
			StartCoroutine(BalloonSmoothShow(0, 2.0f));		
			break;
		case 3:
			balloonStyle = 3;
			balloonText[1].text = "Hey you!";
			StartCoroutine(BalloonSmoothShow(1, 1.0f));
			break;
		case 4:
			balloonStyle = 4;
			balloonText[1].text = "Yeah you!";
			StartCoroutine(BalloonSmoothShow(1, 1.0f));
			break;
		case 5:
			balloonText[2].text = "…me?";
			StartCoroutine(BalloonSmoothShow(2, 2.0f));
			break;
		case 6:
			balloonStyle = 5;
			balloonText[1].text = "Not you, him!";
			StartCoroutine(BalloonSmoothShow(1, 0.5f));
			break;
		case 7:
			balloonStyle = 3;
			balloonText[1].text = "HALT!";
			StartCoroutine(BalloonSmoothShow(1, 1.0f));
			break;
		case 8:
			balloonStyle = 3;
			balloonText[1].text = "You!";
			StartCoroutine(BalloonSmoothShow(1, 1.0f));
			break;
		case 9:
			balloonStyle = 6;
			balloonText[0].text = "..Ehm.\nYes?";
			StartCoroutine(BalloonSmoothShow(0, 2.0f));
			break;
		case 10:
			balloonStyle = 7;
			balloonText[1].text = "It's you! You're\nthe prophet!";
			StartCoroutine(BalloonSmoothShow(1, 3.0f));			
			break;
		case 11:
			balloonStyle = 8;
			balloonText[0].text = "Pro.. Wait\nwhat?";
			StartCoroutine(BalloonSmoothShow(0, 2.0f));
			break;
		case 12:
			balloonStyle = 9;
			balloonText[1].text = "We will send you\nto SuperComp";
			StartCoroutine(BalloonSmoothShow(1, 3.0f));
			break;
		case 13:
			balloonStyle = 9;
			balloonText[1].text = "And you can give\nus the answer!";
			StartCoroutine(BalloonSmoothShow(1, 3.0f));
			break;
		case 14:
			balloonStyle = 10;
			balloonText[1].text = "How we can survive\nthe planet's collapse";
			StartCoroutine(BalloonSmoothShow(1, 3.0f));
			break;
		case 15:
			balloonStyle = 11;
			balloonText[0].text = "E..excuse me??";
			StartCoroutine(BalloonSmoothShow(0, 2.0f));
			break;
		case 16:
			balloonStyle = 3;
			balloonText[1].text = "VRX815!";
			StartCoroutine(BalloonSmoothShow(1, 1.0f));
			break;
		case 17:
			balloonStyle = 12;
			balloonText[1].text = "Teleport our\nprophet";
			StartCoroutine(BalloonSmoothShow(1, 2.0f));
			break;
		case 18:
			balloonStyle = 13;
			balloonText[1].text = "To the main\ntest room!";
			StartCoroutine(BalloonSmoothShow(1, 2.0f));
			break;
		case 19:			
			balloonText[3].text = "Sir yes sir!";
			StartCoroutine(BalloonSmoothShow(3, 2.0f));
			break;
		case 20:
			balloonStyle = 14;
			balloonText[0].text = "Ehm.. W-wait\na minute?!!";
			StartCoroutine(BalloonSmoothShow(0, 2.0f));
			break;
		case 21:
			balloonStyle = 15;
			balloonText[1].text = "God bless.";
			StartCoroutine(BalloonSmoothShow(1, 1.0f));
			break;
		}
		// Runs after StartCoroutine has already executed the coroutine's first step, so
		// BalloonSmoothShow's later check sees the next line's number.
		textToShow++;
	}
	
	/// <summary>
	/// Fades the balloon in by 0.1 every 0.01 s (about ten steps), holds it for _timeToShow
	/// seconds, then fades it out by 0.2 every 0.05 s (about five steps) and hides it. A balloon
	/// already at alpha 1 skips the fade-in.
	/// </summary>
	IEnumerator BalloonSmoothShow(int _whoseBalloonToShow, float _timeToShow){
		while(balloonAlphas[_whoseBalloonToShow].alpha < 1){
			balloonAlphas[_whoseBalloonToShow].transform.gameObject.active = true;
			balloonAlphas[_whoseBalloonToShow].alpha += 0.1f;
			
			// Toggling on each fade step makes the talking object blink while the balloon appears;
			// it is forced off once the balloon is fully shown.
			talkingObjects[_whoseBalloonToShow].gameObject.active = !talkingObjects[_whoseBalloonToShow].gameObject.active;
				
			yield return new WaitForSeconds(0.01f);
		}
		
		// Clamps float overshoot, since ten steps of 0.1 can land slightly above 1.
		balloonAlphas[_whoseBalloonToShow].alpha = 1;
		talkingObjects[_whoseBalloonToShow].gameObject.active = false;
		
		if(textToShow == 8){
			animationObjects[1].gameObject.active = true;
			SoundEngine.soundManager[8] =  true;
		}
		
		yield return new WaitForSeconds(_timeToShow);
		
		while(balloonAlphas[_whoseBalloonToShow].alpha > 0){
			balloonAlphas[_whoseBalloonToShow].alpha -= 0.2f;
			yield return new WaitForSeconds(0.05f);
		}
		balloonAlphas[_whoseBalloonToShow].alpha = 0;
		balloonAlphas[_whoseBalloonToShow].transform.gameObject.active = false;
		
		if(crossroadLook){
			StartCoroutine(LookAround());
		}
		
	}
	
	/// <summary>
	/// Turns the ship left, up, right and up again at one-second intervals, showing the next line
	/// during the first upward look, then sends it along CP_2.
	/// </summary>
	IEnumerator LookAround(){
		crossroadLook = false;
		iTweenEvent.GetEvent(animationObjects[0], "LookLeft").Play();
		yield return new WaitForSeconds(1.0f);
		iTweenEvent.GetEvent(animationObjects[0], "LookUp").Play();
		ShowText();
		yield return new WaitForSeconds(1.0f);
		iTweenEvent.GetEvent(animationObjects[0], "LookRight").Play();
		yield return new WaitForSeconds(1.0f);
		iTweenEvent.GetEvent(animationObjects[0], "LookUpAgain").Play();
		iTweenEvent.GetEvent(animationObjects[0], "CP_2").Play();
	}
	
	IEnumerator RoomSpeech(){
		if(speechRoomPart1){
			yield return new WaitForSeconds(0.1f);
			ShowText();
			yield return new WaitForSeconds(2.0f);
			ShowText();
			yield return new WaitForSeconds(2.0f);
			ShowText();
			yield return new WaitForSeconds(2.0f);
			iTweenEvent.GetEvent(animationObjects[0],"LookDown").Play();
		}
		if(speechRoomPart2){
			ShowText();
			yield return new WaitForSeconds(2.0f);
			ShowText();
		}
	}
	
	/// <summary>
	/// With speechRoomPart1 set, a single call runs every remaining stage, each block setting the
	/// next flag and falling through to it. Each flag is cleared before its block waits, so a
	/// second call mid-sequence finds no stage set and does nothing.
	/// </summary>
	IEnumerator NextCheckPoint(){
		if(speechRoomPart1){
			speechRoomPart1 = false;
			speechRoomPart2 = true;
			// Must start before part 2 is cleared below: its first step runs immediately, sees
			// speechRoomPart2 true and shows the part-2 lines.
			StartCoroutine(RoomSpeech());
			iTweenEvent.GetEvent(animationObjects[0], "CP_3").Play();
		}
		
		if(speechRoomPart2){
			speechRoomPart2 = false;
			// RoomSpeech shows its lines at 0 and 2 seconds, so this line follows at 4 seconds.
			yield return new WaitForSeconds(4.0f);
			ShowText();
			yield return new WaitForSeconds(1.0f);
			iTweenEvent.GetEvent(animationObjects[0],"LookUpLast").Play();
			yield return new WaitForSeconds(1.0f);
			ShowText();
			yield return new WaitForSeconds(1.0f);	
			ShowText();
			speechRoomPart3 = true;
		}
		// Reached in the same call right after part 2's last line, so CP_2_again starts together
		// with that line.
		if(speechRoomPart3){
			speechRoomPart3 = false;
			iTweenEvent.GetEvent(animationObjects[0], "CP_2_again").Play();
			yield return new WaitForSeconds(3.0f);
			ShowText();
			yield return new WaitForSeconds(1.0f);
			ShowText();
			yield return new WaitForSeconds(4.0f);
			ShowText();
			yield return new WaitForSeconds(4.0f);
			ShowText();
			yield return new WaitForSeconds(4.0f);
			ShowText();
			yield return new WaitForSeconds(3.0f);
			ShowText();
			yield return new WaitForSeconds(2.0f);
			ShowText();
			yield return new WaitForSeconds(3.0f);
			ShowText();
			yield return new WaitForSeconds(3.0f);
			ShowText();			
			yield return new WaitForSeconds(1.0f);
			ShowText();	
			yield return new WaitForSeconds(0.5f);
			// The teleport effect and sound entry 9 start, and the ship is hidden 0.3 seconds
			// later.
			teleportAnime.gameObject.active =  true;
			SoundEngine.soundManager[9] =  true;
			yield return new WaitForSeconds(0.3f);
			animationObjects[0].gameObject.active = false;
			yield return new WaitForSeconds(3.0f);
			ShowText();
			NParseEvent.OnMovie("Intro_Finish");
			yield return new WaitForSeconds(3.0f);
			Application.LoadLevel(tempLevel);
		}
	}
	
	/// <summary>
	/// Skip path: reports Intro_Skip and loads tempLevel straight away.
	/// </summary>
	void SkipMovie(){
		NParseEvent.OnMovie("Intro_Skip");
		Application.LoadLevel(tempLevel);
	}
	
	IEnumerator ShowSkipButton(){
		yield return new WaitForSeconds(10.0f);
		skipButton.gameObject.active = true;
		iTweenEvent.GetEvent(skipButton,"SkipMovie").Play();
	}
}
