using UnityEngine;

public class RevealMask : MonoBehaviour
{

    public GameObject maskOB;
    public GameObject filterOB;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
       if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
       {
            maskOB.SetActive(true);
            filterOB.SetActive(true);
       }
       else
       {
            maskOB.SetActive(false);
            filterOB.SetActive(false);
       }
    }
}
