using UnityEngine;

public class GearScript : MonoBehaviour
{

    public GameObject canvas;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnDestroy()
    {
        // Shows the canvas once this gear object is destroyed, unless a scene unload destroyed
        // the canvas first.
        if (canvas != null)
        {
            canvas.SetActive(true);
        }
    }
}
