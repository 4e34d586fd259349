using UnityEngine;
using UnityEngine.SceneManagement;

public class Quite : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void startGame()
    {
        // Loads by scene name, so the scene must be in the build settings.
        SceneManager.LoadScene("TutorialScene");
    }
    
    public void quiteApplication()
    {
        Application.Quit();
    }
}
