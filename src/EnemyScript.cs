/*
 * Drives an enemy that patrols between two marker objects and, while the player is inside its
 * trigger, faces the player and fires bulletOB every shootDelay seconds. Facing lives in
 * localScale.x (1 or -1), which FixedUpdate turns into a horizontal target speed the Rigidbody2D
 * velocity eases toward. Health is set per build index and lowered by the player's playerDamage on
 * each PMissile hit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyScript : MonoBehaviour
{

    public Vector3 targetLocation = Vector3.zero;

    public float enemyHealth;

    private bool enemySeen = false;

    private Rigidbody2D rb;

    private Vector2 m_velocity = Vector2.zero;

    public GameObject walkingDest1;
    public GameObject walkingDest2;

    public float enemySpeed;

    public GameObject bulletOB;

    public float shootDelay = 2f;

    private float lastTimeShot;

    public GameObject deathParticles;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        lastTimeShot = Time.time;

        // Build indices 1 to 3 give 10, 15 or 20 health; any other scene keeps the value set on
        // the component.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            enemyHealth = 10f;
        }
        else if(SceneManager.GetActiveScene().buildIndex == 2)
        {
            enemyHealth = 15f;
        }
        else if(SceneManager.GetActiveScene().buildIndex == 3)
        {
            enemyHealth = 20f;
        }

        // Unassigned markers fall back to scene objects named Dest1 and Dest2.
        if(walkingDest1 == null)
        {
            walkingDest1 = GameObject.Find("Dest1");
        }

        if(walkingDest2 == null)
        {
            walkingDest2 = GameObject.Find("Dest2");
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!enemySeen)
        {
            // Patrol flips only at a marker: walking right (scale 1) it turns at Dest2's x,
            // walking left (scale -1) at Dest1's x.
            if (transform.localScale.x == 1)
            {
                if (transform.position.x >= walkingDest2.transform.position.x)
                {
                    transform.localScale = new Vector2(-1, 1);
                }
            }
            else if(transform.localScale.x == -1)
            {
                if (transform.position.x <= walkingDest1.transform.position.x)
                {
                    transform.localScale = new Vector2(1, 1);
                }
            }
            
        }
        else
        {
            if (GameObject.Find("Player").transform.position.x > transform.position.x)
            {
                transform.localScale = new Vector2(1, transform.localScale.y);
            }
            else
            {
                transform.localScale = new Vector2(-1, transform.localScale.y);
            }
        }


    }

    void FixedUpdate()
    {
        if(Time.time - lastTimeShot > shootDelay && enemySeen)
        {
            Shoot();
        }


        // Only localScale.x and enemySpeed set the target here, replacing the position the trigger
        // callbacks stored; with enemySpeed 3 and facing left the target is (-3, current y
        // velocity).
        targetLocation = new Vector3(transform.localScale.x * enemySpeed, rb.velocity.y);


        // m_velocity keeps SmoothDamp's rate between steps, so it must stay a field; the 0.5 s
        // smoothing time sets how fast the speed settles.
        rb.velocity = Vector2.SmoothDamp(rb.velocity, targetLocation, ref m_velocity, 0.5f);
    }

    void Shoot()
    {
        Instantiate(bulletOB, transform.position, Quaternion.identity);

        lastTimeShot = Time.time;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("Player"))
        {
            rb.AddForce(new Vector2(7f, 7f));
        }

        if (collision.gameObject.tag.Equals("PMissile"))
        {
            // With 15 health and a rolled damage of 4.1, the enemy drops to 10.9, 6.8, 2.7, then
            // -1.4, dying on the fourth hit.
            enemyHealth -= GameObject.Find("Player").GetComponent<PlayerMovement>().playerDamage;

            if (enemyHealth <= 0)
            {
                Death();
            }
        }
    }

    void Death()
    {
        Instantiate(deathParticles, transform.position, Quaternion.identity);

        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Player"))
        {
            enemySeen = true;
            targetLocation = collision.gameObject.transform.position;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Player"))
        {
            enemySeen = false;
            targetLocation = walkingDest2.transform.position;
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Player"))
        {
            targetLocation = collision.gameObject.transform.position;
        }
    }



}
