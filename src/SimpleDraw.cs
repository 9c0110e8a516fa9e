using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using UnityEngine.SceneManagement;

public class SimpleDraw : MonoBehaviour {

    public Camera cam;                                                              //the camera on the game
    public GameObject ballPrefab;                                                   //the prefab of the balls
    public int lineSortOrder = -1;                                                  //line rendered order
    public float lineSize = 0.2f;                                                   //the size of the line
    public GameObject drawingArea;                                                  //drawing area
    public float MinimumDistanceBetweenBalls = 0.15f;                               //minimum distance between balls to avoid overlap
    public float distanceFromScreen;                                                //distance from screen, the object is for flat image but the ball are on a diffrent fixed plain
    public Material lineMaterial;                                                   //the material of the line between ball
    public Slider drawingSlider;                                                    //slider UI element
    public Text drawingPercentage;                                                  //percents of the slider
    public float drawingAmount;                                                     //the amount of paint
    public Canvas GameUI;                                                           //Game UI
    public Canvas MenuUI;                                                           //Menu UI
    public Canvas SuggestionsUI;                                                    //Suggestions UI
    public Canvas VictoryUI;                                                        //victory UI
    private GraphicRaycaster grcForGameUI;                                          //Game UI raycaster
    private GraphicRaycaster grcForMenuUI;                                          //Menu UI raycaster
    private GraphicRaycaster grcForSuggestionsUI;                                   //Suggestion UI raycaster
    private GraphicRaycaster grcForVictoryUI;                                       //Victory UI raycaster
    public EventSystem eventSystem;                                                 //Get event
    private PointerEventData m_PointerEventData;                                    //Event point
    private float drawingLength;                                                    //how long the line is
    private LineRenderer line;                                                      //the current line
    private LineRenderer directionLine;                                             //the lime to the directional line (mini line inside the drawed one)
    /// <summary>
    /// Sentinel for no stroke in progress; chosen far outside the play area so a real hit point
    /// never equals it.
    /// </summary>
    private Vector2 checkVector = new Vector2(-10000f, -10000f);                    //check vector, beside 0,0
    private Vector2 lastPos;                                                        //last tap position
    private GameObject holder;                                                      //holder object
    private int counter;                                                            //number of holder's object
    private bool happenOnce;                                                        //boolean to chcek if happen once
    private bool stop;                                                              //boolean to check if player stop drawing


    //starting function
    void Start()
    {
        //set last position to check vector
        lastPos = checkVector;
        // maxValue is raised first, so the value is not clamped to the slider's old maximum; the
        // percentage text assumes maxValue equals drawingAmount.
        drawingSlider.maxValue = drawingAmount;
        drawingSlider.value = drawingAmount;
        grcForGameUI = GameUI.GetComponent<GraphicRaycaster>();
        grcForSuggestionsUI = SuggestionsUI.GetComponent<GraphicRaycaster>();
        grcForMenuUI = MenuUI.GetComponent<GraphicRaycaster>();
        grcForVictoryUI = VictoryUI.GetComponent<GraphicRaycaster>();
    }

    // Update is called once per frame
    void Update()
    {
        //If the player only touch on the screen (meaning not touching UI elements)
        if (Input.touchCount > 0 && !stop)
        {
            m_PointerEventData = new PointerEventData(eventSystem);
            m_PointerEventData.position = Input.GetTouch(0).position;

            List<RaycastResult> results = new List<RaycastResult>();

            // All four canvases add into one list, so a hit on any of them blocks drawing for this
            // touch.
            grcForGameUI.Raycast(m_PointerEventData, results);
            grcForMenuUI.Raycast(m_PointerEventData, results);
            grcForSuggestionsUI.Raycast(m_PointerEventData, results);
            grcForVictoryUI.Raycast(m_PointerEventData, results);

            // Only touch 0 is read; extra fingers are ignored.
            if (results.Count == 0)
            {
                //if the touch moved
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        Ray ray = cam.ScreenPointToRay(Input.GetTouch(0).position);                                 //generate a ray from the touching location
                        // Physics2D.Raycast is given a 3D ray's origin and direction truncated to
                        // 2D; if nothing is hit, nothing is drawn.
                        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);                            //gor and check if something hit
                        Vector3 point = hit.point;                                                                  //get the point on the screen (flat plain)
                        // Skips creating a duplicate ball when the finger reports movement but
                        // lands on the same hit point.
                        if (hit && !point.Equals((Vector3)lastPos))
                        {
                            // First moved frame after a release starts a new stroke, so each
                            // stroke gets its own numbered Holder parent that later balls and
                            // lines attach to.
                            if (lastPos.Equals(checkVector))
                            {
                                counter += 1;
                                holder = new GameObject("Holder" + counter);
                                holder.tag = "Holder";
                                createBall(point);
                                lastPos = point;
                            }
                            else
                            {
                                // Uses hit.point directly, same value as point but converted from
                                // Vector2.
                                createBall(hit.point);
                                // Joins the previous and current points; segments no longer than
                                // MinimumDistanceBetweenBalls get no line or collider.
                                fillGaps(lastPos, point, MinimumDistanceBetweenBalls);                          //create new line that went through to the ball pool
                                lastPos = point;                                                            //make the last point be the current one
                            }
                        }

                    // Exact equality works because the slider clamps at its minimum; once empty,
                    // the stroke ends and stop blocks all further touches until stopDrawing(false).
                    if (drawingSlider.value == 0)
                    {
                        stop = true;
                        lastPos = checkVector;
                    }
                }
            }

            //If the player realeases the screen
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                // Runs even when the touch ends over UI, so the next stroke always starts a fresh
                // holder.
                lastPos = checkVector;                                                                     //last position would be the check vector, that check if the player realeased the screen or not, without it we dont know when the player released the screen
            }
        }
    }

    //creating a ball at the given position
    void createBall(Vector2 position)
    {
        GameObject b = Instantiate(ballPrefab, position, Quaternion.identity);                          //make a new object
        b.transform.parent = holder.transform;                                                          //make the parent of the object the holder object
        // Each ball costs a fixed 0.1 of ink on top of the segment length charged in fillGaps.
        drawingSlider.value -= 0.1f;
        // Example: drawingAmount 10, value 2.5 gives 25%; the cast truncates, so 2.49 shows 24%.
        drawingPercentage.text = (int)((drawingSlider.value / drawingAmount) * 100)+"%";
    }

    // fill the gap between the drawing, if the interval is no big enough, the function will handle it.

    void fillGaps(Vector3 A, Vector3 B, float dis)
    {
        // Moves both ends to the drawing plane's depth; the 2D hit points carry z = 0.
        A.z += distanceFromScreen;                                                                      // set the A point to be a bit furthure
        B.z += distanceFromScreen;                                                                      // set the B point to be a bit furthure
        Vector3[] Points = { A, B };                                                                    // make a new vector list

        // Includes the z offset, but both ends share it, so this is the in-plane length.
        float distance = Vector3.Distance(A, B);                                                        // get the distance between A and B |A..B|

        if (distance > dis)                                             
        {
            line = new GameObject("Line").AddComponent<LineRenderer>();
            line.sortingOrder = lineSortOrder;                                                          //set the order
            line.material = lineMaterial;                                                               //set the material
            line.positionCount = 2;                                                                     //set the amount of points that are a part of a single line
            line.SetPositions(Points);                                                                  //adding the points that in order to create line
            line.startWidth = lineSize;
            line.startColor = Color.black;
            line.endColor = Color.black;
            line.endWidth = lineSize;
            // Points are local to the line object, which sits at the origin, so they match world
            // positions at creation.
            line.useWorldSpace = false;                                                                 //false, the we could move the drawing area wherever we like
            line.tag = "Drawn";
            // Parenting to the holder lets a whole stroke be found and moved together.
            line.transform.parent = holder.transform;

            BoxCollider2D col = new GameObject("BoxCollider").AddComponent<BoxCollider2D>();            //add a box collideder to the line
            // Tagged Drawn like the line so deleteLines removes colliders too; the collider is
            // also a child of the line and goes with it.
            col.tag = "Drawn";
            col.transform.parent = line.transform;                                                      //set the line parent the parent to the collider
            float lineLength = Vector3.Distance(A, B);                                                  //get the distance in float |A..B|
            // Example: A (0,0), B (3,4) gives a 5 x lineSize box; the z component is dropped by
            // BoxCollider2D.
            col.size = new Vector3(lineLength, lineSize, lineSize);                                       //set the size of the collider to be as big as the line that is drawed between A and B
            drawingLength += lineLength;                                                                // add the distance to the total drawer length
            // Ink spent scales with stroke length: a 5-unit segment costs 5 plus the ball's 0.1.
            drawingSlider.value -= lineLength;

            Vector3 midPoint = (A + B) / 2;                                                             //get the mid point between A and B to set the collider to be inside the line
            col.transform.position = midPoint;                                                          //set the collider mid point to be mid point
            Vector3 diff = B - A;                                                                       //caculate the difference between A and B to have the angle and that way set the collider with the same angle of the line
            // Atan2 gives the segment's angle in the XY plane; (3,4) yields about 53.13 degrees,
            // applied around the view axis.
            float angle = (Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg);                                //get the angle betwwee A and B (need A and B to be on a flat plain for now)
            col.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);                      //set the angle of the collider the same as teh angle of the line
        }
        else
            return;
    }

    /// <summary>
    /// Lets UI toggle drawing; false also resumes after ink ran out, though the slider stays empty.
    /// </summary>
    public void stopDrawing(bool b)
    {
        if (b)
        {
            stop = true;
        }
        else
            stop = false;
    }

    public void  deleteLines()
    {
        // Only lines and colliders carry the Drawn tag; balls and Holder objects stay in the
        // scene.
        GameObject[] lines = GameObject.FindGameObjectsWithTag("Drawn");

        foreach(GameObject line in lines)
        {
            Destroy(line);
        }
    }
}
