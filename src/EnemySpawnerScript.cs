/*
 * Starts spawning when the scene starts: totalEnemies is reset to maxStageEnemies, then a
 * coroutine places one objectSpawn every timeDeffer seconds at a random spawnPos entry and calls
 * finished when the count reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawnerScript : MonoBehaviour
{
    public int maxStageEnemies;

    public int totalEnemies;
    
    public float timeDeffer;

    public GameObject objectSpawn;

    public Vector3[] spawnPos;
    

    // Start is called before the first frame update
    void Start()
    {
        totalEnemies = maxStageEnemies;
        
        StartCoroutine(spawnEnemies());
    }

    private IEnumerator spawnEnemies()
    {
        yield return new WaitForSeconds(timeDeffer);

        Instantiate(objectSpawn, spawnPos[Random.Range(0, spawnPos.Length)], Quaternion.identity);
        
        totalEnemies--;

        if(totalEnemies == 0)
        {
            finished();
        }

        // With maxStageEnemies at 0 the count drops to -1, so one object spawns and the chain
        // stops.
        if(totalEnemies > 0)
        {
            StartCoroutine(spawnEnemies());
        }
    }

    void finished()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
