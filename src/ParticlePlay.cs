/*
 * Caches this GameObject's ParticleSystem once at Start; Update does nothing.
 */
using UnityEngine;

public class ParticlePlay : MonoBehaviour
{
    private ParticleSystem ps;

    void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    void Update()
    {

    }
}
