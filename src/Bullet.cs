/*
 * Moves a pooled bullet along its local up axis each unpaused frame and hides it on hitting an
 * object named "B" or "Player", or one second after Player.destroyBullets is set. Activate runs
 * after the object is switched on; its first call records the spawn position that Deactivate
 * restores.
 */
using UnityEngine;
using System.Collections;
public class Bullet : MonoBehaviour 
{
    public float speed = 2f;  
    private Vector3 bulletStartPos;   
    /// <summary>
    /// Copy of the Inspector speed taken in Awake, so Activate can restore it after IfShipDestroyed
    /// has set speed to zero.
    /// </summary>
    private float _speedTemp;   
    private bool updateBulletPos = true;
    
    void Awake()
    {
        _speedTemp = speed;
    }
    
    void Update() 
    {
        if(!LevelLogic.stopTime)
        {
            AutoMove();   
        }
        
        
        if(Player.destroyBullets)
        {
          StartCoroutine(IfShipDestroyed());  
        }
    }
    
    public void Activate()
    {       
        if(GetComponent<Rigidbody>().isKinematic)
        {
             GetComponent<Rigidbody>().isKinematic = false;
        }
        
        if(speed == 0)
        {
             speed = _speedTemp;
        }
        // Pins z to 0.2, the same depth ObjectPool gives bullets when it takes them.
        transform.position = new Vector3(transform.position.x,transform.position.y,0.2f);
        
        if(updateBulletPos)
        {
          updateBulletPos = false;
          bulletStartPos = transform.position;
        }
    
    }
    
    public void Deactivate()
    {
        gameObject.SetActive(false);
        transform.position = bulletStartPos;   
    }
    
    private void AutoMove()
    {
        transform.Translate(speed * Time.deltaTime * transform.up);   
    }
    
    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.name == "B")
        {
            GetComponent<Rigidbody>().isKinematic = true;
            Deactivate();
        }
        
        if(collision.gameObject.name == "Player")
        {
            Deactivate();
        }
    }
    
    IEnumerator IfShipDestroyed()
    {
        speed = 0;
        yield return new WaitForSeconds(1);
        
        Deactivate();        
    }
}
