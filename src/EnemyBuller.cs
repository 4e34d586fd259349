/*
 * Moves an enemy projectile sideways toward where the player stood when it spawned, at
 * movementSpeed units per second, removing it after six seconds or when it hits anything not
 * tagged Enemy.
 */
using UnityEngine;

public class EnemyBuller : MonoBehaviour
{

    [SerializeField]
    public float movementSpeed = 15f;

    [SerializeField]
    private GameObject playerOb;

    private bool facingLeft;

    private Rigidbody2D rb;

    private float startTime;
    // Start is called before the first frame update
    void Start()
    {
        playerOb = GameObject.Find("Player");

        // Direction is fixed once here; a player at exactly the same x counts as being to the
        // left.
        if (playerOb.GetComponent<Transform>().position.x > transform.position.x)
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
            // Scaling by Time.deltaTime makes the step per second independent of frame rate: at
            // speed 15 and 60 fps each frame moves 0.25 units.
            rb.MovePosition((Vector2)transform.position + new Vector2(-1.0f * (movementSpeed * Time.deltaTime), 0));
        }
        else
        {
            rb.MovePosition((Vector2)transform.position + new Vector2(movementSpeed * Time.deltaTime, 0));
        }

        if(Time.time - startTime >= 6f)
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (!collision.gameObject.tag.Equals("Enemy"))
        {
            Destroy(gameObject);
        }
    }
}
