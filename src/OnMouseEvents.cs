/*
 * On click, asks the level-select manager to load level 22 once while the show_intro pref is true,
 * then clears that pref; otherwise loads loadLevel.
 */
using UnityEngine;


[AddComponentMenu("RallaDor/On Mouse Events")]
public class OnMouseEvents : MonoBehaviour 
{
	public int loadLevel = 1;
	
	private bool showIntro;
	
	private LevelsManager levelsManager;
	void Awake(){
		levelsManager = GameObject.Find ("UI Root (3D)/Camera/LevelSelect").GetComponent<LevelsManager>();
	}
	
	void OnClick(){
		
		// bool.Parse throws if this pref is missing or not true/false.
		showIntro = bool.Parse(PlayerPrefs.GetString("show_intro"));
		IntroAnimation.tempLevel = loadLevel;
		MainMenu.IN_MENU = false;
		
		if(showIntro){
			levelsManager.SendMessage("LoadLevel", 22);
			PlayerPrefs.SetString("show_intro", "false");
			
		}else{
			levelsManager.SendMessage("LoadLevel", loadLevel);
		}
		
	}
	
	void OnMouseOver(){
		print("HIHI");
	}
	
	void OnMouseEnter(){
		print("ENTER");
	}
}
