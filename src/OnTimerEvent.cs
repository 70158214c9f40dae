using UnityEngine;

/*
 * gotTimer - Master switch. True, when you first call "StartTimer" fucntion, and staying false till the end of a timer
 * timer - integer variable. Counter.
 * 
 */

[AddComponentMenu("RallaDor/OnTimerEvent")]


public class OnTimerEvent : MonoBehaviour 
{
	public bool gotTimer = false;
	public int timer = 60;
	
	void Update()
	{
		if (gotTimer) // If timer is ON
		{
			// Stops at exactly 0; a timer started at a negative value never reaches 0 and keeps
			// counting down.
			if(timer == 0) gotTimer = false;					// If 'timer' variable reach 0, set flagto false
			// Only one Timer call is queued at a time, so timer drops by 1 about once per second.
			if(!IsInvoking ("Timer") && timer != 0)             // If script is not invoking the "Timer" function and timer != 0 
				Invoke ("Timer", 1);							// Invoke "Timer" function
		}
	}
	
	void Timer()												// Timer functionality 
	{
		timer--;
	}
	
	/// <summary>
	/// Restarts the countdown from _timer seconds; it always returns true.
	/// </summary>
	public bool StartTimer(int _timer)							// Main function of the script. Call it to start the timer
	{															// "_time" - is the amount of time in secs till the end of the timer
		timer = _timer;											// Assign secs to the current timer
		gotTimer = true;										// Set flag to true	
		print (gotTimer);										// Debug
		return true;											// Return bool value
	}
}
