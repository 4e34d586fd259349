using UnityEngine;

public class BoxTriggerEvents : MonoBehaviour
{
    public GameObject boxAppear;

    private bool used = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Fires only once per object, so the box keeps the state it was flipped to.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name.Equals("Player") && !used)
        {
            // Toggles rather than enables, so a box that starts active is hidden by the trigger.
            boxAppear.SetActive(!boxAppear.activeInHierarchy);
            used = true;
        }
    }
}
