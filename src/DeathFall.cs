using UnityEngine;

public class DeathFall : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name.Equals("Player"))
        {
            collision.gameObject.transform.position = new Vector3(0, 0, 0);
            // Sends the player back to the world origin and costs one health point; a player at
            // zero or below is handled by PlayerMovement.Update.
            collision.GetComponent<PlayerMovement>().playerHealth--;
        }
    }
}
