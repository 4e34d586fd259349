using UnityEngine;

public class FollowMouse : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Screen-to-world keeps the camera's z, so it is flattened to the 2D plane.
        pos.z = 0;
        transform.position = pos;
    }
}
