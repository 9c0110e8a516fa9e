/*
 * When anything other than "Background" enters the trigger, destroys that collider's parent unless
 * the parent is tagged "Drawn", and also destroys the object tagged "DirectionLine".
 */
using UnityEngine;

public class DestroyPassedThroughObjects : MonoBehaviour
{

    public Draw DrawManager;


    void OnTriggerEnter2D(Collider2D col)
    {
        if(col!=null)
        {
            if (col.transform.name != "Background")
            {
                print("MyName: " + transform.name + " Name: " + col.transform.name);
                if (col.transform.parent.tag != "Drawn")
                {
                    Destroy(col.transform.parent.gameObject);
                    Destroy(GameObject.FindGameObjectWithTag("DirectionLine"));
                }
            }
        }

    }



}
