/*
 * Logs trigger contacts. Entering a trigger records the time, and while a collider stays, a
 * message is printed on each stay callback once more than delay (2 s) has passed since the latest
 * entry.
 */
using UnityEngine;

public class DestroyOnStay : MonoBehaviour {
    float time = 0f;
    bool check = false;
    float delay = 2f;
    // Use this for initialization
    void Start()
    {


    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col!=null)
        {
            print("Hit name: " + col.transform.name);
            check = true;
            time = Time.time;
        }
        
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col!=null && check)
        {
            if(Time.time > time + delay)
            {
                print("Stayed too long");
            }
           
            
        }
    }
}
