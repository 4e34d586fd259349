/*
 * Runs a one-time arena wave: when the object named Player first enters this trigger, the wall
 * object is enabled and a coroutine spawns one ob every timeDeffer seconds at a random spawnPos
 * entry. It lowers totalEnemies once per spawn, which ArenaTextUpdate shows against
 * maxStageEnemies, and places arenaWin at dodgeWinLocation when the count reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArenaStartScript : MonoBehaviour
{
    public int maxStageEnemies;

    public int totalEnemies;
    
    public float timeDeffer;

    public Vector3[] spawnPos;

    public GameObject ob;

    public GameObject wallPlacement;

    public GameObject arenaWin;

    public Vector3 dodgeWinLocation;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private bool activated = false;

    private IEnumerator spawnObjects()
    {
        yield return new WaitForSeconds(timeDeffer);

        // The int overload of Random.Range excludes its upper bound, so with three positions the
        // index is 0, 1 or 2.
        Instantiate(ob, spawnPos[Random.Range(0, spawnPos.Length)], Quaternion.identity);

        totalEnemies--;

        if (totalEnemies != 0)
        {
            StartCoroutine(spawnObjects());
        }
        else
        {
            Instantiate(arenaWin, dodgeWinLocation, Quaternion.identity);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name.Equals("Player") && !activated)
        {
            wallPlacement.SetActive(true);
            StartCoroutine(spawnObjects());
            activated = true;
        }
    }
}
