/*
 * Runs a one-time wave: when the object named Player first enters this trigger, it enables the
 * wall object and spawns ob every timeDeffer seconds, lowering totalEnemies per spawn and placing
 * arenaWin at speedWinLocation when the count reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpeedArenaGame : MonoBehaviour
{
    public int totalEnemies;
    
    public float timeDeffer;

    public Vector3[] spawnPos;

    public GameObject ob;

    public GameObject wallPlacement;

    public GameObject arenaWin;

    public Vector3 speedWinLocation;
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

        // Only the first two spawnPos entries are used: x is random between their x values, y
        // comes from the first and z is 0; x values of -5 and 5 give any x in that span.
        Instantiate(ob, new Vector3(Random.Range(spawnPos[0].x, spawnPos[1].x), spawnPos[0].y, 0), Quaternion.identity);

        totalEnemies--;

        if (totalEnemies != 0)
        {
            StartCoroutine(spawnObjects());
        }
        else
        {
            Instantiate(arenaWin, speedWinLocation, Quaternion.identity);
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
