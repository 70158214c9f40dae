using UnityEngine;

[AddComponentMenu("RallaDor/Animation 2D")]

/* 		 			[Animation 2D]
 * 	 		Animation script for animating sprites/meshes
 * 				UNITY5 COMPATIBLE ONLY - UPDATED VERSION
 * 	
 * 			USAGE: For 3D meshes and Unity's new particles system.
 * 			RESULT: Renderer.materail.mainTexture animation.
 * 						
 * 		How to use without changing this code. Create any 3D model
 * for using in Unity. Place the model's texture on 3D model and create
 * number of copies of it. Call each texture the same name, but attach
 * numbering to the end (ex. Texture_1, Texture_2, Texture_3). Place them
 * in the 'Textures' folder of your project. Finally attach 'Animation 2D'
 * on your 3D model, set it's values such as FPS and Animation type and run.
 * 		
 * 		(!) Add your own creativity into it !!! (!)
 */

/*-------------------------------------[NOTES]--------------------------------------*/
/*  >>> UPDATED VERSION <<<
 * 	Animation 2D script comes with fully automatic animation script, wich allow you
 * to select any specific rules and automatic actions of animation's behaviour and
 * to set any number of frames you want to animate.
 * 		Delete script allows you to delete object after it's animation
 * will be completed, ONLY if it's 'One Shot animation' (real time delete).
 * 		One shot type will run your animation once in a given time.
 * 		Loop allows to run animation in circle.
 * 		Reverse animation is obvious.
 * 		Just a reminder! Name your textures in a someway to be easyly accessible by the
 * script and also arrange them so script could read them by the index incrementally.
 * Otherwise script will not work properly. For instance here're three frames of the
 * explosion of a galaxy. Frame_1, Frame_2, Frame_3.
 * 
 * MAX: You can attach this script to a sprite or any other multy frame animation object.
 * 
 */
/*------------------------------------[NOTES END]-----------------------------------*/

public class Animation2D : MonoBehaviour 
{
	private float _fps;										// animation speed
	private float _timer;									// timer variable
	public int fps;											// animation speed
	public Texture2D[] frames;					// frame's array
	private int _currentFrame;					// current frame number
	public ANI_TYPE AnimationType = ANI_TYPE.LOOP;			// default animation type
	public enum ANI_TYPE { DELETE_ON_END, ONE_SHOT, LOOP, LOOP_BACK, PING_PONG, RANDOM_LOOP, NO_ANIME };// animation types  enum (absolutely alike dictionary)
	public int startFrame = 1;								// determines where to start animation, 1 is default, use 2 for RANDOM_LOOP

	/// <summary>
	/// Values below 2 are forced to 1, so a zero or negative start frame can never index frames[-1]
	/// when a loop wraps.
	/// </summary>
	private void Awake()
	{
		if(startFrame < 2) startFrame = 1;
	
	}

	private void Start()
	{
		
		// Seconds per frame, e.g. fps 25 gives 0.04 s. fps of 0 makes this infinity, so the first
		// frame shows once and never advances.
		_fps = 1.0f/fps;									// setting fps value
		// _currentFrame is 1-based throughout; the texture shown is always frames[_currentFrame -
		// 1].
		if(AnimationType != ANI_TYPE.LOOP_BACK)				// if loop type NOT == LOOPBACK
		{
			_currentFrame = 1;								// will start animation from the 1st frame 
			GetComponent<Renderer>().material.mainTexture = frames[0];	// texture switch
		}
		else
		{													// if we want to use a BACK LOOP type
			// Back loop starts on the last frame; an empty frames array throws here or on the line
			// above.
			_currentFrame = frames.Length;					// start animation from the end
			GetComponent<Renderer>().material.mainTexture = frames[frames.Length - 1];	//switch texture
		}														// end if		
	}

	private void Update()
	{
		// Random frame in 1..Length-1 (int Range excludes the max), so the last texture is never
		// picked at random.
		if(AnimationType == ANI_TYPE.RANDOM_LOOP)			// if we want random explosions
			_currentFrame = Random.Range(1, frames.Length);	// random frame					
	
		if(AnimationType != ANI_TYPE.NO_ANIME)				// if we want animation to run
		{
			// Timer counts down in real frame time and clamps to 0, which is when the next frame
			// is shown.
			if(_timer > 0) _timer -= Time.deltaTime;		// Update timer
			if(_timer <= 0) _timer = 0;						// if timer is down reset
			if(_timer == 0)									// if timer is down
			{
				if(AnimationType != ANI_TYPE.LOOP_BACK)		// if we dosn;t want a back loop
					NextFrame();							// next frame
				else										// if we DO want a back loop
					BackFrame();							// back frame
			}
		}
	}

	/// <summary>
	/// Advances one frame; past the end, the animation type decides whether to wrap, destroy,
	/// randomize or stop.
	/// </summary>
	private void NextFrame()								// next frame function
	{
		if(_currentFrame < frames.Length) 					// if current frame < frames
		{													// number of frames in array
			// Inside this branch _currentFrame is always below frames.Length, so this wrap is
			// never reached; wrapping happens in the else branch.
			if(_currentFrame == frames.Length) 				// if current frame == max frames
			{
				_currentFrame = startFrame;							// loop animation from the 1 frame
			}		
			else
				_currentFrame++; 							// increment animation else 
		}
		else												// if current fram exceeds the array of frames
		{
			if(AnimationType == ANI_TYPE.LOOP) 				// If animation is in loop mode
			{
				// Wraps to startFrame, so with startFrame 2 a loop skips frame 1 after the first
				// pass.
				_currentFrame = startFrame;							// Loop the animation
			}
			if(AnimationType == ANI_TYPE.DELETE_ON_END)		// if we want to delete object after animation
			{
				// Destroy takes effect at the end of the frame, so the code below and the texture
				// switch still run this frame.
				Destroy(gameObject);						// Destroy object

				// Level 22 is the level loaded when the intro is shown (see OnMouseEvents); music
				// 0 is requested through SoundEngine's flag array.
				if(Application.loadedLevel == 22 && !GetTrigger.enterTrigger) // If we are still on intro level, turn on the music so player couldn't skip animation
					SoundEngine.musicManager[0] = true;
			}
			if(AnimationType == ANI_TYPE.RANDOM_LOOP) 		// if we want a looped animation but with random explosions
				_currentFrame = Random.Range(1, frames.Length);	// random frame	
			if(AnimationType == ANI_TYPE.ONE_SHOT)			// If animation is in one Shot mode
			{
				// ONE_SHOT becomes NO_ANIME here, so the next check also fires and resets to the
				// first frame.
				AnimationType = ANI_TYPE.NO_ANIME;			// Stop animation
			}
			if(AnimationType == ANI_TYPE.NO_ANIME)			// If animation is in one Shot mode
			{
				_currentFrame = 1;							// Stop animation
			}
		}
		
		// Must stay in 1..Length; every branch above leaves _currentFrame in that range.
		GetComponent<Renderer>().material.mainTexture = frames[_currentFrame - 1];		// texture switch
		_timer = _fps;										// set timer back to begin
	}

	/// <summary>
	/// Steps one frame backwards and wraps from frame 1 to the last frame.
	/// </summary>
	private void BackFrame() 								// back loop function alike next frame function
	{
		if(_currentFrame <= frames.Length)
		{
			if(_currentFrame == 1)
			{
				_currentFrame = frames.Length;
			}
			else
				_currentFrame--;
		}
		else
		{
			_currentFrame = frames.Length;
		}
		GetComponent<Renderer>().material.mainTexture = frames[_currentFrame - 1];
		_timer = _fps;
	}
}
