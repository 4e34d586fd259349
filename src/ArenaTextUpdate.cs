using UnityEngine;
using TMPro;

public class ArenaTextUpdate : MonoBehaviour
{
    private TextMeshProUGUI t;
    // Start is called before the first frame update
    void Start()
    {
        t = GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        // Looks up ArenaTrigger every frame; shows remaining over the maximum count.
        t.text = GameObject.Find("ArenaTrigger").GetComponent<ArenaStartScript>().totalEnemies.ToString() + "/" + GameObject.Find("ArenaTrigger").GetComponent<ArenaStartScript>().maxStageEnemies.ToString();
    }
}
