/*
 * Animates a projector sprite in one of several modes chosen by Inspector flags, all driven from
 * LateUpdate. The default mode turns the object toward the player when within minDistance.
 * startPlatProj sweeps it back and forth by object name, and rotateAndBlink, blinker and
 * justRotate combine alpha pulsing with a steady spin. isCore pulses the base while spinning two
 * children opposite ways. Awake looks up the player and child renderers only for the modes that
 * use them.
 */
using UnityEngine;

public class ProjectorAI : MonoBehaviour 
{

    private Transform target;
  	public enum rotDirection {right, left}
  	public rotDirection RotDirection = rotDirection.right; 

  	[Range(0.1f, 10f)]
  	public float rotSpeed = 3f;
  	public float minDistance = 10f;

  	//rotate and blink logic
  	[Range(0, 3)]
  	public float pulsationDelay;
  	[Range(0f, 5f)]
  	public float blinkSpeed = 2f;

    private Transform _myTransform;
    private Rigidbody _myRigidbody;


  
    //for moon projectors start platforms
    public bool startPlatProj;
    public bool blinker;
    public bool rotateAndBlink;
    public bool justRotate;

    public bool isCore;

    /// <summary>
    /// Object name, checked against "LProjector" and "RProjector" to pick the sweep; any other name
    /// makes StartPlatProjector do nothing.
    /// </summary>
    private string _projector;
    private int lRandomUpPos;
    private int rRandomUpPos;
    private bool rotateUp = true;
    private int strtPltRotSpd = 15;
    private bool initRandom = true;
    
    private SpriteRenderer baseObj;
    private Transform midObj;
    private Transform topObj;
    

    private SpriteRenderer _lightA_alpha;
    public float minAlpha;
    public float maxAlpha = 0.6f;
    private float curAlpha;
    /// <summary>
    /// 1 while fading out, 2 while fading in.
    /// </summary>
    private int alphaState = 1;
    private bool isPulse;
    
    void Awake()
    {   	  
       _myTransform = transform;   
        _projector = _myTransform.name;
        _myRigidbody = _myTransform.GetComponent<Rigidbody>();
       
        // Only the default tracking mode uses the player, and it requires an object tagged Player
        // in the scene.
        if(!isCore && !rotateAndBlink && !blinker && !justRotate && !startPlatProj)
        {
            target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        }
        
        if(rotateAndBlink || blinker)
        {
             // Blinking modes fade the child Base/Light; the core mode fades Base itself and spins
             // Base/Light and Base/Light 2.
             _lightA_alpha = _myTransform.FindChild("Base/Light").GetComponent<SpriteRenderer>();
        }
        else if(isCore)
        {
             _lightA_alpha = _myTransform.FindChild("Base").GetComponent<SpriteRenderer>();
             midObj = _myTransform.FindChild("Base/Light").GetComponent<Transform>();
             topObj = _myTransform.FindChild("Base/Light 2").GetComponent<Transform>();
        }
          
        curAlpha = minAlpha;
    }

    
    private void LateUpdate()
    {  
        // Branch order sets precedence: a tracking target first, then startPlatProj,
        // rotateAndBlink, blinker, justRotate and isCore.
        if(target && !startPlatProj && !rotateAndBlink && !blinker && !justRotate)  //TryRotate
        {
               
            float currentDistance = Vector3.Distance(target.position, _myTransform.position);

            if(currentDistance < minDistance)
            {
              // Slerp by rotSpeed * deltaTime closes a share of the remaining angle each frame,
              // about 5% with rotSpeed 3 at 60 fps, so the turn eases in.
              Quaternion targetRotation = Quaternion.LookRotation(target.position - _myTransform.position, Vector3.back);
              _myTransform.rotation = Quaternion.Slerp(_myTransform.rotation, targetRotation, Time.deltaTime * rotSpeed);
            }
                
        }
        else if(startPlatProj)
        {
            StartPlatProjector();
        }
        else if(rotateAndBlink)
        {
            RotateAndBlink();
        }
        else if(blinker)
        {
            Blinker();
        }
        else if(justRotate)
        {
            RotateObj();
        }
        else if(isCore)
        {
            Core();
        }
    
    }
    
    private void StartPlatProjector()
    {
        if(initRandom)
        {
            lRandomUpPos = Random.RandomRange(124, 125);
            rRandomUpPos = Random.RandomRange(44, 45);
            initRandom = false;
        }

        
        if(_projector == "LProjector")
        {   
            // The left projector sweeps from 180 down to about 124 degrees and back; it turns once
            // the rounded angle reaches or passes a turn point, so a large frame step cannot skip it.
            if(_myTransform.eulerAngles.z >= lRandomUpPos && rotateUp)
            {  
              _myTransform.Rotate(- Vector3.forward * Time.deltaTime * strtPltRotSpd);
              if(Mathf.Round(_myTransform.eulerAngles.z) <= lRandomUpPos)
              {
                  rotateUp = false;
                  initRandom = true;
              }
            }
            else if(_myTransform.eulerAngles.z <= 180 && !rotateUp  )
            {        
              _myTransform.Rotate(Vector3.forward * Time.deltaTime * strtPltRotSpd);            
              if(Mathf.Round(_myTransform.eulerAngles.z) >= 180)
              {
                  rotateUp = true;
              }
            }
        }
        else if(_projector == "RProjector")
        {
           // The right projector mirrors the left one, sweeping from 0 up to rRandomUpPos and
           // back, and turns back once the rounded angle equals 0.
           if (_myTransform.eulerAngles.z <= rRandomUpPos && rotateUp)
           {
             _myTransform.Rotate(Vector3.forward * Time.deltaTime * strtPltRotSpd); 
              if(Mathf.Round(_myTransform.eulerAngles.z) >= rRandomUpPos)
              {
                  rotateUp = false;
              }
           }
           else if(_myTransform.eulerAngles.z >= 0 && !rotateUp)
           {
             _myTransform.Rotate(- Vector3.forward * Time.deltaTime * strtPltRotSpd);             
              if(Mathf.Round(_myTransform.eulerAngles.z) == 0)
              {
                  rotateUp = true;
              }
           }
        }
        
    }

    private void RotateAndBlink()
    {
        Blinker();
        RotateObj();
    }

    private void RotateObj()
    {
      if(RotDirection == rotDirection.right)
      {
        _myTransform.RotateAround(- Vector3.forward, rotSpeed * Time.deltaTime);
      }else
      {
        _myTransform.RotateAround(Vector3.forward, rotSpeed * Time.deltaTime);
      }
    }

    private void Blinker()
    {
        // Pulsing starts once the level has run for pulsationDelay seconds, and then it never
        // stops.
        if(Time.timeSinceLevelLoad >= pulsationDelay)
        {
            isPulse = true;
        }

        if(isPulse)
        {
            // curAlpha falls until it drops below minAlpha, then rises until it passes maxAlpha,
            // overshooting each bound by up to one frame's step. With blinkSpeed 2, minAlpha 0 and
            // maxAlpha 0.6, each fade takes about 0.3 s.
            if(curAlpha >= minAlpha  && alphaState == 1)
            {
                curAlpha -= blinkSpeed * Time.deltaTime;         
            }
            else
            {
                alphaState = 2;
            }

            if(curAlpha <= maxAlpha && alphaState == 2)
            {
                curAlpha += blinkSpeed * Time.deltaTime;       
            }
            else
            {
                alphaState = 1;
            }
            
            _lightA_alpha.color = new Color(_lightA_alpha.color.r, _lightA_alpha.color.g, _lightA_alpha.color.b, curAlpha);
        }
    }

    private void Core()
    {
        Blinker();
        midObj.RotateAround(Vector3.forward, rotSpeed * Time.deltaTime);
        topObj.RotateAround(- Vector3.forward, rotSpeed * Time.deltaTime);
    }
    
}
