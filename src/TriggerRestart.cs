using System;
using UnityEngine;

public class TriggerRestart : MonoBehaviour {

    [SerializeField] public LevelManager lm;

    /// <summary>
    /// Restarts only before a win, and only for colliders whose parent is the spawned player object.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        // Colliders with no parent throw, and the empty catch turns that into "not the player".
        try
        {
            if (lm.checkVictory() && col.transform.parent.transform.name == "Player_Right_Side(Clone)")
            {
                lm.restartGame();
            }
        }
        catch (NullReferenceException) { }
    }
}
