using UnityEngine;
using System.Collections;

/// <summary>
/// Started every frame; the flag keeps to one slow-down at a time, and after it ends the next frame
/// starts another.
/// </summary>
public class SlowPause : MonoBehaviour {

   private bool gameOnPause;
   void Update() 
   {
    StartCoroutine(PausedGame());
   }

    IEnumerator PausedGame()
	{
        if ( gameOnPause ) { yield break; } //  если корутина уже запущена, то новая запускатся больше не будет        
        gameOnPause = true;
		// fixedDeltaTime is scaled down along with timeScale so physics steps at the same ratio
		// per scaled second.
		Time.timeScale = 0.000001F;      // Замедляем время, для роста интервалов физического движка
        Time.fixedDeltaTime = 0.00000002f;
        
        	Debug.Log("1");
            // WaitForSeconds counts scaled time, so each wait ends in a few real frames.
            yield return new WaitForSeconds(0.000001F);
            	Debug.Log("2");
				yield return new WaitForSeconds(0.000001F);
					Debug.Log("3");
					yield return new WaitForSeconds(0.000001F);
						Debug.Log("4");
						yield return new WaitForSeconds(0.000001F);
		         
		gameOnPause = false;
		Time.timeScale = 1f;      // Возвращаем назад
        // 0.02 is Unity's default physics step; another value set in project settings gets
        // overwritten here.
        Time.fixedDeltaTime = 0.02f;
		
	}
}
