using UnityEngine;
using UnityEngine.SceneManagement;

//Keep the resolution size to 16:9 - 1920 X 1080
public class ScreenResolution : MonoBehaviour
{
    int height = 1080;
    int width = 1920;

    void Awake()
    {
        // Requests full-screen 1920x1080 at 60 Hz; the change may not apply this frame, so Update
        // polls until it does.
        Screen.SetResolution(width, height, true, 60);
    }
    //go to the main scene when the resolution is 16:9
    void Update()
    {
        // Loads Main only once the exact size is reported; a device that cannot reach 1920x1080
        // never leaves this scene.
        if(Screen.width == width && Screen.height == height)
        {
            SceneManager.LoadScene("Main");
        }
    }
}
