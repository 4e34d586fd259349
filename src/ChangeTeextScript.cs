/*
 * Fills this TextMeshPro label with the stats of the PlayerMovement on the object named Player,
 * writing the text once 0.3 seconds after Start so PlayerMovement.Start has had time to roll its
 * random values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ChangeTeextScript : MonoBehaviour
{

    private TextMeshPro t;

    private PlayerMovement playerScript;
    // Start is called before the first frame update
    void Start()
    {
        t = GetComponent<TextMeshPro>();

        playerScript = GameObject.Find("Player").GetComponent<PlayerMovement>();

        StartCoroutine(LateStart());
    }

    IEnumerator LateStart()
    {
        yield return new WaitForSeconds(0.3f);

        // Speed is rounded and then divided by 100, so a rolled 834.6 shows as 8.35; a double-jump
        // force of zero shows as ???.
        t.SetText("Attack: " + Mathf.Round(playerScript.playerDamage) + "\n" + "Speed: " + Mathf.Round(playerScript.playerSpeed) / 100f + "\n" + "Jump: " + Mathf.Round(playerScript.playerJumpForce) + "\n" + (playerScript.playerDoubleJumpForce > 0 ? "Double Jump: " + Mathf.Round(playerScript.playerDoubleJumpForce) : "???") + "\n" + "???" + "\n" + (playerScript.playerDoubleJumpForce > 0 ? "Double Jump: " + Mathf.Round(playerScript.playerDoubleJumpForce) : "???"), true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
