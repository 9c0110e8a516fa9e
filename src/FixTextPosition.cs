/*
 * Shifts the attached Text object sideways once, at Start, by an inspector offset chosen from how
 * many characters the text holds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FixTextPosition : MonoBehaviour
{
    public float digits1;
    public float digits2;
    public float digits3;
    public float digits4;
    public float digits5;

    Text coinsText;
	// Use this for initialization
	void Start ()
    {
        coinsText = gameObject.GetComponent<Text>();
        // Only lengths 1 to 5 move it: "250" has n = 3 and adds digits3 to x, while empty or
        // longer text stays put.
        int n = coinsText.text.Length;

        if (n == 1)
            transform.position += new Vector3(digits1, 0f, 0f);
        else if (n == 2)
            transform.position += new Vector3(digits2, 0f, 0f);
        else if (n == 3)
            transform.position += new Vector3(digits3, 0f, 0f);
        else if (n == 4)
            transform.position += new Vector3(digits4, 0f, 0f);
        else if (n == 5)
            transform.position += new Vector3(digits5, 0f, 0f);
    }
}
