/*
 * When a collider whose parent is "Player_Right_Side(Clone)" enters, plays the star sound and
 * reports this star to LevelManager; a null reference is swallowed.
 */
using UnityEngine;

public class collectStar : MonoBehaviour {

    public LevelManager lm;
    public SoundPlayer sp;


    void OnTriggerEnter2D(Collider2D col)
    {
        try
        {
            if (col.transform.parent.transform.name == "Player_Right_Side(Clone)")
            {
                sp.starSound();
                lm.collectStar(gameObject);


            }
        }
        catch (System.NullReferenceException)
        {

        }

    }


}
