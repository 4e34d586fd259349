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
        // Shows the canvas once this gear object is destroyed, whether it was picked up or the
        // scene unloaded.
        canvas.SetActive(true);
    }
}
