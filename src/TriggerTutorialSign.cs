/*
 * When the spawned player's collider enters, opens tutorial page four, stops drawing and disables
 * this sign so it fires once. Colliders without a parent are ignored.
 */
using System;
using UnityEngine;

public class TriggerTutorialSign : MonoBehaviour {

    [SerializeField] public TutorialLevel tl;

    void OnTriggerEnter2D(Collider2D col)
    {
        try
        {
            if (col.transform.parent.transform.name == "Player_Right_Side(Clone)")
            {
                tl.TutorialCanvas.gameObject.SetActive(true);
                tl.four.SetActive(true);
                tl.xFour.SetActive(true);
                tl.stopDrawing();
                this.gameObject.SetActive(false);
            }
        }
        catch (NullReferenceException) { }
    }
}
