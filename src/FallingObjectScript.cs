using UnityEngine;

public class FallingObjectScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Removed on hitting the player or ground; other collisions leave it in play.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.name.Equals("Player"))
        {
            Destroy(gameObject);
        }
        else if (collision.gameObject.tag.Equals("Ground"))
        {
            Destroy(gameObject);
        }
    }
}
