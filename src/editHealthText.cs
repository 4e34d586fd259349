using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class editHealthText : MonoBehaviour
{

    private PlayerMovement playerMov;

    private TextMeshProUGUI t;
    // Start is called before the first frame update
    void Start()
    {
        playerMov = GameObject.Find("Player").GetComponent<PlayerMovement>();

        t = GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        // The maximum is fixed at 5, so health gained from wins shows as above 5.
        t.text = playerMov.playerHealth.ToString() + "/5";
    }
}
