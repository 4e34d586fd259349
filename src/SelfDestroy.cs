using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelfDestroy : MonoBehaviour
{

    public float timeDestroy;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(startDestroy());
    }

    private IEnumerator startDestroy()
    {
        yield return new WaitForSeconds(timeDestroy);

        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
