using UnityEngine;

public class PlayerBullet : MonoBehaviour
{

    [SerializeField]
    public float movementSpeed = 7f;

    public GameObject playerOb;

    private bool facingLeft;

    private Rigidbody2D rb;

    public float startTime;
    // Start is called before the first frame update
    void Start()
    {
        playerOb = GameObject.Find("Player");

        // Direction comes from the player's facing at spawn, not from the mouse.
        if (playerOb.GetComponent<Transform>().localScale.x > 0)
        {
            facingLeft = false;
        }
        else
        {
            facingLeft = true;
        }

        rb = GetComponent<Rigidbody2D>();

        startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (facingLeft)
        {
            rb.MovePosition((Vector2)transform.position + new Vector2(-1.0f * (movementSpeed * Time.deltaTime), 0));
        }
        else
        {
            rb.MovePosition((Vector2)transform.position + new Vector2(movementSpeed * Time.deltaTime, 0));
        }

        // Removed after 6 seconds so canFire is restored even without a hit.
        if(Time.time - startTime >= 6.0f)
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (!collision.gameObject.tag.Equals("Player"))
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        // Re-enables firing, so only one player bullet exists at a time.
        // The player may already be gone when the scene unloads.
        GameObject player = GameObject.Find("Player");

        if (player != null)
        {
            player.GetComponent<PlayerMovement>().canFire = true;
        }
    }
}
