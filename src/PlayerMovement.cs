/*
 * Handles the player: stats are rolled in Start, input is read in Update and FixedUpdate, and
 * health, ground contact and pickups are handled in collision callbacks. Speed, damage and jump
 * force are drawn between fixed bounds, except in TutorialScene where set values are used; other
 * scripts read and raise these public fields. Space fires one bullet, and canFire stays false
 * until that bullet's OnDestroy sets it back. Health at zero or below reloads build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerMovement : MonoBehaviour
{
    [SerializeField]
    private Sprite pauseSprite;

    public GameObject blueScreen;
    
    public int playerHealth = 5;

    private float maxPlayerSpeed = 900f;
    private float minPlayerSpeed = 700f;
    
    public float playerSpeed;

    public float playerJumpForce = 20f;
    private float maxPlayerJumpForce = 20f;
    private float minPlayerJumpForce = 10f;

    private bool playerCanJump = true;

    // Up is still held from the last jump, so the double jump waits for a new press.
    private bool jumpHeld;

    public float playerDoubleJumpForce;

    public bool doubleJumpAvalible = false;

    private float maxPlayerDamage = 5f;
    private float minPlayerDamage = 2f;
    public float playerDamage;

    private bool isFlipped = false;

    public bool canFire = true;

    public GameObject collectOBText;

    public GameObject jumpParticle;

    private Animator anime;

    private Rigidbody2D rb;
    private Vector2 movement;

    [SerializeField]
    private GameObject shootingPlacement;

    [SerializeField]
    private GameObject bulletOB;


    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        anime = GetComponent<Animator>();

        playerHealth = 5;

        // randomiseNumber takes max first and min second, then passes them to Random.Range as
        // (min, max).
        playerSpeed = randomiseNumber(maxPlayerSpeed, minPlayerSpeed);
        playerDamage = randomiseNumber(maxPlayerDamage, minPlayerDamage);
        playerJumpForce = randomiseNumber(maxPlayerJumpForce, minPlayerJumpForce);
        
        canFire = true;


        if (SceneManager.GetActiveScene().name.Equals("TutorialScene"))
        {
            playerSpeed = 800f;
            playerDamage = 5f;
            playerJumpForce = 13f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (playerHealth <= 0)
        {
            Death();
        }

        if (Input.GetKeyDown(KeyCode.Space) && canFire)
        {
            shooting();
        }


        if (Input.GetKeyDown(KeyCode.Space))
        {
            Instantiate(jumpParticle, transform.position + new Vector3(-0.262f, -0.402f, 0), Quaternion.identity);

        }

        if (Input.GetKeyDown(KeyCode.P))
        {

            gameObject.GetComponent<SpriteRenderer>().sprite = pauseSprite;
        }


    }

    void FixedUpdate()
    {
        // Squaring the raw axis gives 0 when idle and 1 when moving either way, so the animator
        // never sees a sign.
        anime.SetFloat("Speed", Input.GetAxisRaw("Horizontal") * Input.GetAxisRaw("Horizontal"));

        movement = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));

        // Releasing up, or pressing down, clears jumpHeld, which lets a later press use the double
        // jump.
        if (Input.GetAxisRaw("Vertical") <= 0)
        {
            jumpHeld = false;
        }


        // Holding down skips all movement and facing changes for this step.
        if (Input.GetAxisRaw("Vertical") < 0)
        {
            return;
        }

        if (Input.GetAxisRaw("Vertical") > 0)
        {
            movePlayer(movement);
            // The first up step spends the ground jump; playerCanJump comes back only on touching
            // an object tagged Ground.
            playerCanJump = false;
            jumpHeld = true;
        }

        if (Input.GetAxisRaw("Horizontal") != 0)
        {
            movePlayer(movement);


            if (Input.GetAxisRaw("Horizontal") < 0 && isFlipped == false)
            {
                isFlipped = true;

                transform.localScale = new Vector3(-1, 1, 1);
            }

            if (Input.GetAxisRaw("Horizontal") > 0 && isFlipped == true)
            {
                isFlipped = false;

                transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    public float randomiseNumber(float maxNum, float minNum)
    {
        return Random.Range(minNum, maxNum);
    }

    void movePlayer(Vector2 direction)
    {
        // movePlayer runs before jumpHeld is set, so the first up step after a release can take
        // either jump, while later steps with up still held are blocked from the double jump until
        // up is released and pressed again.
        if(direction.y != 0 && playerCanJump)
        {
            rb.velocity = new Vector2(rb.velocity.x, playerJumpForce);
        }
        else if (direction.y != 0 && doubleJumpAvalible && !jumpHeld)
        {
            rb.velocity = new Vector2(rb.velocity.x, playerDoubleJumpForce);
            doubleJumpAvalible = false;
        }


        if (direction.x != 0)
        {
            // velocity is a fresh local on each call, so SmoothDamp starts from a zero rate every
            // time.
            Vector2 velocity = Vector3.zero;

            // Time.deltaTime inside FixedUpdate is the fixed step, so a speed of 800 with a 0.02 s
            // step gives a target of 16 units per second.
            Vector3 targetVelocity = new Vector3(direction.x * playerSpeed * Time.deltaTime, rb.velocity.y);

            rb.velocity = Vector2.SmoothDamp(rb.velocity, targetVelocity, ref velocity, 0.05f);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("Ground"))
        {
            playerCanJump = true;

            if (playerDoubleJumpForce > 0)
            {
                doubleJumpAvalible = true;
            }
        }

        // Each contact with an object tagged EMissile or Enemy costs one health.
        if (collision.gameObject.tag.Equals("EMissile") || collision.gameObject.tag.Equals("Enemy"))
        {
            playerHealth--;
        }


    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Collectable"))
        {
            
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Collectable"))
        {
            // Held rather than just pressed: a key-down can fall between physics steps.
            if (Input.GetKey(KeyCode.E))
            {
                Destroy(collision.gameObject);


                // The name can still be read after Destroy, since removal waits until the end of
                // the frame.
                if(collision.gameObject.name.Equals("EndGoal"))
                {
                    SceneManager.LoadScene(2);
                }
            }
        }
    }

    void shooting()
    {
        Instantiate(bulletOB, shootingPlacement.transform.position, Quaternion.identity);

        canFire = false;
    }

    public void Death()
    {
        SceneManager.LoadScene(0);
    }



}
