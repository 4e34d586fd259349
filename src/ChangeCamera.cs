using UnityEngine;

public class ChangeCamera : MonoBehaviour
{

    private Camera camera;

    public float newValue;

    // Start is called before the first frame update
    void Start()
    {
        camera = Camera.main; 
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Any collider entering changes the zoom, not only the player.
        camera.orthographicSize = newValue;
    }
}
