/*
 * Fires bullets from a fixed set borrowed once from the scene-wide LevelBulletsPool, switching on
 * the first inactive one every shotInterval seconds of unpaused time. A zone spawner fires only
 * while ZoneInstantiator.closeZones marks its zone as near, and the static stopInstantiate halts
 * all spawners.
 */
using UnityEngine;

public class ObjectPool : MonoBehaviour 
{
    public enum ZONE{Def, Zone1, Zone2, Zone3, Zone4, Zone5, Zone6, Zone7};

    private GameObject[] bullets;
    /// <summary>
    /// Stays true until a shot is actually attempted, so a zone spawner fires as soon as its zone
    /// turns close.
    /// </summary>
    private bool needInstantiate = true;	
	public int numberOfBulletsToCreate; // кол-во пуль      
    public float shotInterval = 1f;     // время стрельбы	
	private float timer;				// таймер для стрельбы
	public ZONE zone;
	public bool zoneInstantiator;
	
	public static bool stopInstantiate = false;
	
	private LevelBulletsPool bulletsArray;
	
    private void Start()
    {
     bulletsArray = GameObject.Find("BulletsPool").GetComponent<LevelBulletsPool>();
     bullets = new GameObject[numberOfBulletsToCreate]; 
     InstantiateBullets(); 
	 
    }
    private void Timer() // Таймер для стрельбы
    {
       // With shotInterval 1 at 60 fps, timer gains about 0.0167 a frame and trips after 60
       // frames, then restarts at zero, dropping any leftover time.
       timer += 1f * Time.deltaTime;
       if ( timer >= shotInterval )
       {
         needInstantiate = true;
         timer = 0f;
       }
    }
    
    private void Update()
    {
      if(!LevelLogic.stopTime)
      {
        Timer();
         
        if(needInstantiate && !stopInstantiate && !zoneInstantiator)
        {
            ActivateBullet();
            needInstantiate = false;
        }
        
        if(zoneInstantiator && needInstantiate && !stopInstantiate)
		{
			// Zone1 maps to closeZones[0] through Zone7 to closeZones[6]; Def matches none of
			// these tests, so a Def zone spawner never fires.
			if(zone == ZONE.Zone1 && ZoneInstantiator.closeZones[0])
			{
				ActivateBullet();
				needInstantiate = false;
			}
			
			if(zone == ZONE.Zone2 && ZoneInstantiator.closeZones[1])
			{
				ActivateBullet();
				needInstantiate = false;
			}
			
			if(zone == ZONE.Zone3 && ZoneInstantiator.closeZones[2])
			{
				ActivateBullet();
				needInstantiate = false;
			}
			
			if(zone == ZONE.Zone4 && ZoneInstantiator.closeZones[3])
			{
				ActivateBullet();
				needInstantiate = false;
			}
			
			if(zone == ZONE.Zone5 && ZoneInstantiator.closeZones[4])
			{
				ActivateBullet();
				needInstantiate = false;
			}
			
			if(zone == ZONE.Zone6 && ZoneInstantiator.closeZones[5])
			{
				ActivateBullet();
				needInstantiate = false;
			}
			
			if(zone == ZONE.Zone7 && ZoneInstantiator.closeZones[6])
			{
				ActivateBullet();
				needInstantiate = false;
			}
		}
      }  
    }
    
    private void InstantiateBullets()
    {
       
        for(int i = 0; i < numberOfBulletsToCreate; i++)
        {  
         // bulletToTake is a shared cursor, so each spawner takes the next unclaimed entries.
         bullets[i] = bulletsArray.allBulletsPool[bulletsArray.bulletToTake];
         bullets[i].transform.position = new Vector3(transform.position.x,transform.position.y, 0.2f);
         bullets[i].transform.rotation = transform.rotation;
         
         bulletsArray.bulletToTake ++;
         
		}
		
		
    }
    
    private void ActivateBullet(){
        // If every bullet is active, nothing fires, and the caller still clears needInstantiate.
        for(int i = 0; i < numberOfBulletsToCreate; i++)
        {
           if(!bullets[i].active)
           {
              bullets[i].SetActiveRecursively(true);
              bullets[i].GetComponent<Bullet>().Activate();
              return;
           }
        }
    }
  
}
