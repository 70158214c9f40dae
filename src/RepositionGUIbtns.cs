/*
 * Moves named child GUI elements sideways once at Start, on screens whose proportion
 * CheckProportions recognises. The left group shifts left and the right group shifts right by the
 * same amount. CheckProportions must run first, as it sets both shift and isTimeToTweek. For any
 * other proportion no children are looked up and nothing moves. Tutorial arrows join the left
 * group only in scene 1 and the right group only in scene 3.
 */
using UnityEngine;
using System.Collections.Generic;

public class RepositionGUIbtns : MonoBehaviour 
{
	// 1.86 - nexus 5, sony tablet
	// 1.78+ - default
	// 1.71 - lenovo k900
	// 1.60 - iphone 4, nexus 7
	// 1.66 - samsung tab 3
	// 1.67 - nokia lumia 920

	private Transform btn_menu;
	private Transform btn_music;
	private Transform btn_restart;
	private Transform btn_shop;
	
	private Transform sbtn_engine;
	private Transform sbtn_stab;
	private Transform info_pnl;
	private Transform fps_lbl;
	private Transform achieveEndPos1;
	private Transform achieveEndPos2;

	private Transform sbtn_ltouch;
	private Transform sbtn_rtouch;
	private Transform beta_lbl;
	private Transform red_shield;
	private Transform green_shield;
	private Transform blue_shield;
	private Transform ico_container;
	private Transform ico_container2;
	private Transform ico_redkey;
	private Transform ico_greenkey;
	private Transform ico_bluekey;
	private Transform ico_yellowkey;
	private Transform lvl1_leftArrow;
	private Transform lvl3_upArrow;
	private Transform lvl3_dwnArrow;
	/// <summary>
	/// Filled in Start in lookup order; ShiftButtons moves every entry.
	/// </summary>
	private List<Transform> leftObjects = new List<Transform>();
	private List<Transform> rightObjects = new List<Transform>();
	
	/// <summary>
	/// Horizontal distance in world units that each element moves.
	/// </summary>
	private float shift = 1.0f;
	
	void Start()
	{
		CheckProportions();

		if (isTimeToTweek)
		{
			btn_menu = transform.Find("btn_menu");
			leftObjects.Add(btn_menu);
			btn_music = transform.Find("btn_music");
			leftObjects.Add(btn_music);
			btn_shop = transform.Find("btn_shop");
			leftObjects.Add(btn_shop);
			btn_restart = transform.Find("btn_restart");
			leftObjects.Add(btn_restart);
			
			sbtn_engine = transform.Find("sbtn_engine");
			leftObjects.Add(sbtn_engine);
			sbtn_stab = transform.Find("sbtn_stab");
			leftObjects.Add(sbtn_stab);
			
			info_pnl = transform.Find("Panel INFO");
			leftObjects.Add(info_pnl);
			fps_lbl = transform.Find("profile_lbl_1");
			leftObjects.Add(fps_lbl);
			
			achieveEndPos1 = transform.Find("_AchieveEndPos1");
			leftObjects.Add(achieveEndPos1);
			achieveEndPos2 = transform.Find("_AchieveEndPos2");
			leftObjects.Add(achieveEndPos2);
			
			if (Application.loadedLevel == 1)
			{
				lvl1_leftArrow = transform.Find("tut_arrow");
				leftObjects.Add(lvl1_leftArrow);
			}
			
			sbtn_ltouch = transform.Find("sbtn_ltouch");
			rightObjects.Add(sbtn_ltouch);
			sbtn_rtouch = transform.Find("sbtn_rtouch");
			rightObjects.Add(sbtn_rtouch);

			beta_lbl = transform.Find("beta_test_lbl");
			rightObjects.Add(beta_lbl);
			
			red_shield = transform.Find("shield_red");
			rightObjects.Add(red_shield);
			green_shield = transform.Find("shield_green");
			rightObjects.Add(green_shield);
			blue_shield = transform.Find("shield_blue");
			rightObjects.Add(blue_shield);
			
			ico_container = transform.Find("ico_container");
			rightObjects.Add(ico_container);
			ico_container2 = transform.Find("ico_container2");
			rightObjects.Add(ico_container2);

			ico_redkey = transform.Find("ico_redkey");
			rightObjects.Add(ico_redkey);
			ico_greenkey = transform.Find("ico_greenkey");
			rightObjects.Add(ico_greenkey);
			ico_bluekey = transform.Find("ico_bluekey");
			rightObjects.Add(ico_bluekey);
			ico_yellowkey = transform.Find("ico_yellowkey");
			rightObjects.Add(ico_yellowkey);

			// The child named tut_arrow moves right in this scene but left in scene 1.
			if (Application.loadedLevel == 3)
			{
				lvl3_upArrow = transform.Find("tut_arrow");
				rightObjects.Add(lvl3_upArrow);
				lvl3_dwnArrow = transform.Find("tut_arrow2");
				rightObjects.Add(lvl3_dwnArrow);
			}

			ShiftButtons();
		}
    }
	
	/// <summary>
	/// Stays false unless CheckProportions matches a ratio.
	/// </summary>
	private bool isTimeToTweek;
	void CheckProportions()
	{
		// These are exact float comparisons, so CUR_SCR_PROPORTION must equal these literals.
		// Ratios such as 1.60 or 1.66 from the list above, or a near value such as 1.77, keep the
		// layout unchanged.
		if(LevelLogic.CUR_SCR_PROPORTION == 1.86f || LevelLogic.CUR_SCR_PROPORTION == 1.78f)
		{
			shift = 1.0f;
			isTimeToTweek = true;
		}
		else if(LevelLogic.CUR_SCR_PROPORTION == 1.71f)
		{
			// Example: at 1.71 a left button at x = -5 moves to -5.7 and a right one at x = 5
			// moves to 5.7.
			shift = 0.7f;
			isTimeToTweek = true;
		}
		else if(LevelLogic.CUR_SCR_PROPORTION == 1.67f)
		{
			shift = 0.6f;
			isTimeToTweek = true;
		}
	}
	
	void ShiftButtons()
	{
		foreach (Transform item in leftObjects)
		{
			// Only x changes; y and z are kept, in world space.
			float x = item.position.x;
			item.position = new Vector3(x - shift, item.position.y,item.position.z);
		}
		foreach (Transform item in rightObjects)
		{
			float x = item.position.x;
			item.position = new Vector3(x + shift, item.position.y, item.position.z);		
		}
	}
}
