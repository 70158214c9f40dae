/*
 * Publishes the transform of the object tagged Player in a static field, set during Awake.
 */
using UnityEngine;

public class FindPlayer : MonoBehaviour
{

    private GameObject playerObj;
    public static Transform playerTr;

    void Awake()
    {
        playerObj = GameObject.FindWithTag("Player");
        playerTr = playerObj.transform;

    }

}
