/*
 * Grants a reward when this object is destroyed, using the PlayerMovement cached in Start. An
 * object on layer 6 also loads the next scene by build index. In build indices 2 to 4 the player
 * is moved to the origin if it still exists, and the object's name picks the reward:
 * ParkourEnding, SpeedWinObject, or any other name for three extra health.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndingScript : MonoBehaviour
{
    private PlayerMovement playerMov;

    private int numAchived;

    public GameObject advancedPortal;
    // Start is called before the first frame update
    void Start()
    {
        playerMov = GameObject.Find("Player").GetComponent<PlayerMovement>();
    }

    public void onDestroy()
    {

    }

    void OnDestroy()
    {
        if (gameObject.layer.Equals(6))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }

        // An object not named advancePortal spawns advancedPortal at the origin while its
        // numAchived is still zero.
        if(numAchived == 0 && !gameObject.name.Equals("advancePortal"))
        {
            Instantiate(advancedPortal, new Vector3(0, 0, 0), Quaternion.identity);
        }

        numAchived++;

        // On a scene unload the player may be gone already.
        GameObject player = GameObject.Find("Player");

        if(SceneManager.GetActiveScene().buildIndex == 2)
        {
            if (player != null)
            {
                player.transform.position = new Vector3(0, 0, 0);
            }

            if(gameObject.name.Equals("ParkourEnding"))
            {
                // In build index 2 the parkour reward unlocks the double jump at the current jump
                // force (a jump force of 14.2 gives a double jump of 14.2) and marks it ready at
                // once.
                playerMov.playerDoubleJumpForce = playerMov.playerJumpForce;
                playerMov.doubleJumpAvalible = true;
            }
            else if(gameObject.name.Equals("SpeedWinObject"))
            {
                // The bonus is added to the rolled speed, so a rolled 800 becomes 803.
                playerMov.playerSpeed += 3f;
            }
            else
            {
                playerMov.playerHealth += 3;
            }
        }

        if(SceneManager.GetActiveScene().buildIndex == 3)
        {
            if (player != null)
            {
                player.transform.position = new Vector3(0, 0, 0);
            }

            if(gameObject.name.Equals("ParkourEnding"))
            {
                // From build index 3 on, the parkour reward raises jump force instead of granting
                // the double jump.
                playerMov.playerJumpForce += 3f;
            }
            else if(gameObject.name.Equals("SpeedWinObject"))
            {
                playerMov.playerSpeed += 3f;
            }
            else
            {
                playerMov.playerHealth += 3;
            }
        }

        if(SceneManager.GetActiveScene().buildIndex == 4)
        {
            if (player != null)
            {
                player.transform.position = new Vector3(0, 0, 0);
            }

            if(gameObject.name.Equals("ParkourEnding"))
            {
                playerMov.playerJumpForce += 3f;
            }
            else if(gameObject.name.Equals("SpeedWinObject"))
            {
                playerMov.playerSpeed += 3f;
            }
            else
            {
                playerMov.playerHealth += 3;
            }

        }
    }
}
