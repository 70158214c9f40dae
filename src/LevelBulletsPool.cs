/*
 * Fills a pool of inactive bullet objects sized to the level's cannons, driven by two inspector
 * flags and running in edit mode too. Setting countCannons counts the objects tagged Cannon and
 * sets totalBullets to that count times bulletsPerCannon; for example, 4 cannons give 20. Setting
 * timeToPush then creates that many bullets as hidden children of this object.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class LevelBulletsPool : MonoBehaviour {

    public bool countCannons;
    public int bulletsPerCannon = 5;
    public GameObject[] allCannonsInLevel;
    public List<GameObject> allBulletsPool = new List<GameObject>();

    public bool timeToPush;
    public int bulletToTake;
    int pushToArray;
    public int totalBullets;

    void Update()
    {
        if (countCannons)
        {
            allCannonsInLevel = GameObject.FindGameObjectsWithTag("Cannon");
            totalBullets = allCannonsInLevel.Length * bulletsPerCannon;
            countCannons = false;
        }

        if (timeToPush)
        {
            // The pool is filled only while it is empty and the size is above zero, so repeated
            // pushes add no duplicates; timeToPush is cleared either way.
            if (allBulletsPool.Count == 0 && totalBullets != 0)
            {
                for (int i = 0; i < totalBullets; i++)
                {
                    GameObject bullet = Instantiate(Resources.Load("Prefabs/z_Bullet"), new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation) as GameObject;
                    bullet.SetActiveRecursively(false);
                    bullet.transform.parent = transform;
                    allBulletsPool.Add(bullet);
                    pushToArray++;
                }
                pushToArray = 0;
            }
            timeToPush = false;
        }
    }
}
