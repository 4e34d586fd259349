using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    [SerializeField]
    private GameObject locationOb;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Follows the target with a fixed offset; the z of -10 keeps the camera in front of the 2D
        // sprites.
        transform.position = locationOb.transform.position + new Vector3(0.43f, 1.59f, -10);
    }

    void FixedUpdate()
    {
    }
}
