/*
 * Reports victory once, the first time a collider whose parent is the spawned player object
 * enters. Colliders without a parent are ignored.
 */
using System;
using UnityEngine;

public class VictoryTrigger : MonoBehaviour {

    [SerializeField] public LevelManager lm;
    private bool once = true;

    void OnTriggerEnter2D(Collider2D col)
    {
        try
        {
            if (once && col.transform.parent.transform.name == "Player_Right_Side(Clone)")
            {
                print(col.transform.name);
                lm.victory();
                once = false;
            }
        }
        catch (NullReferenceException) { }
    }

}
