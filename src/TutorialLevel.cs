/*
 * Steps through a drawing tutorial. x1 to x3 page through the opening pages and then turn drawing
 * back on, while x4 handles pages four and five, which the sign trigger opens. Drawing is stopped
 * while a page is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialLevel : MonoBehaviour 
{
    [SerializeField] public GameObject one, two, three , four , five , xOne , xTwo , xThree , xFour;
    [SerializeField] public Canvas TutorialCanvas;
    [SerializeField] public LevelManager lm;
    [SerializeField] public SimpleDraw sd;
    private float Timer , delay = 0.3f;
    private bool first = true, once = true;
	
	void Start () 
    {
        Timer = Time.time;
        sd.stopDrawing(true);
    }
	
	
	void Update () 
    {
        // Runs once, at least 0.3 s after Start; it keeps checking each frame until the level
        // manager reports the camera inactive, then opens the tutorial.
        if(Time.time > Timer + delay && once)
        {
            if (!lm.isCameraActive()){
                TutorialCanvas.gameObject.SetActive(true);
                sd.stopDrawing(true);
                once = false;
            }
        }
    }

    public void x1() 
    {
        one.SetActive(false);
        xOne.SetActive(false);
        two.SetActive(true);
        xTwo.SetActive(true);
    }

    public void x2() 
    {
        two.SetActive(false);
        xTwo.SetActive(false);
        xThree.SetActive(true);
        three.SetActive(true);
    }

    public void x3() 
    {
        three.SetActive(false);
        xThree.SetActive(false);
        sd.deleteLines();
        sd.stopDrawing(false);
        TutorialCanvas.gameObject.SetActive(false);
    }

    public void x4() 
    {
        // The first call swaps page four for page five. Every later call hides page five and turns
        // drawing back on.
        if (first)
        {            
            sd.stopDrawing(true);
            four.SetActive(false);
            five.SetActive(true);
            first = false;
        }
        else
        {
            five.SetActive(false);   
            sd.stopDrawing(false);
            TutorialCanvas.gameObject.SetActive(false);
        }
    }

    public void stopDrawing()
    {
        sd.stopDrawing(true);
    }
}
