/*
 * Turns a touch stroke into a physical drawn object. While touch 0 moves over the drawing area
 * with no UI under it, points under the finger become balls plus connecting line segments with box
 * colliders, all under a per-stroke holder, and each costs ink from drawingSlider. checkPath
 * raycasts each new segment against "Wall" and "Holder" tags. A crossing blocks the stroke and
 * shows a red direction line until the finger's path is clear again. When the touch ends, the
 * holder gets a Rigidbody2D so the drawing falls, and per-stroke state is reset. lastPos, holder,
 * intersected and the dictionaries carry state between frames.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Draw : MonoBehaviour
{

    public Camera cam;
    public GameObject ballPrefab;
    public GameObject drawingArea;
    public float distanceFromScreen;
    public Material lineMaterial;

    public GameObject RestartButton;
    public GameObject DeleteLinesButton;

    public Slider drawingSlider;
    public Text drawingPercentage;



    /// <summary>
    /// Total ink: the slider starts full at this value, and it is the base for the percentage text.
    /// </summary>
    public float drawingAmount;


    public Canvas canvas;
    GraphicRaycaster grc;
    public EventSystem eventSystem;
    PointerEventData m_PointerEventData;


    /// <summary>
    /// Sum of segment lengths in the current stroke; reset to 0 when the touch ends.
    /// </summary>
    private float drawingLength;
    private int countRays;


    public float lineSize = 0.2f;
    /// <summary>
    /// A step no longer than this gets a ball but no line or collider.
    /// </summary>
    public float MinimumDistanceBetweenBalls = 0.15f;

    /// <summary>
    /// Hit points of the current stroke in order; checkPath walks the segments between consecutive
    /// points.
    /// </summary>
    private List<Vector2> trackPoints;
    private Dictionary<string, int> dictionaryForward;
    /// <summary>
    /// Keys are the two points' ToString() texts joined, marking segments already raycast in this
    /// stroke so each is tested once; cleared at touch end.
    /// </summary>
    private Dictionary<string, int> dictionaryBackward;

    LineRenderer line, directionLine;
    /// <summary>
    /// Sentinel (-1000, -1000): as lastPos it means no stroke has started, and as a check result it
    /// means no crossing was found.
    /// </summary>
    Vector2 lastPos, checkVector = new Vector2(-1000f, -1000f);
    /// <summary>
    /// Parent of the current stroke's balls, lines and colliders; destroyed whole when a crossing
    /// is detected.
    /// </summary>
    GameObject holder;

    Rigidbody2D rb;

    private int counter = 0;
    /// <summary>
    /// Set when a stroke creates its holder; the touch end adds the Rigidbody2D only in that case.
    /// </summary>
    private bool happenOnce;
    /// <summary>
    /// True while the stroke is blocked by a wall or holder; new points are ignored and the red
    /// line follows the finger.
    /// </summary>
    private bool intersected = false;
    /// <summary>
    /// Blocks drawing input. A touch start with two fingers more than 50 px apart sets it, and so
    /// does running out of ink. It is cleared at the following touch end.
    /// </summary>
    private bool stop = false;

    /// <summary>
    /// Moving time of touch 0 in this stroke; points are sampled only once it reaches holdTime.
    /// </summary>
    private float acumTime = 0f;

    public float holdTime;


    void Start()
    {
        lastPos = checkVector; //Set the Last Position of the Drawing to be outside the screen

        trackPoints = new List<Vector2>();
        dictionaryForward = new Dictionary<string, int>();
        dictionaryBackward = new Dictionary<string, int>();

        //Drawing Slider
        drawingSlider.maxValue = drawingAmount;
        drawingSlider.value = drawingAmount;

        grc = canvas.GetComponent<GraphicRaycaster>();

    }

    void Update()
    {
        // Only touch 0 drives drawing. A touch over any UI graphic is ignored entirely, including
        // its Ended handling.
        if (Input.touchCount > 0)
        {



                m_PointerEventData= new PointerEventData(eventSystem);
                m_PointerEventData.position = Input.GetTouch(0).position;
                List<RaycastResult> results = new List<RaycastResult>();

                grc.Raycast(m_PointerEventData, results);

            if (results.Count == 0)
            {


                if (Input.GetTouch(0).phase == TouchPhase.Began && !stop)
                {


                    // A second finger more than 50 px away at touch start blocks this touch from
                    // drawing.
                    if (Input.touchCount > 1)
                    {
                        if (Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position) > 50)
                        {
                            stop = true;
                        }
                    }

                    // Re-checks points left from earlier touches. After a normal touch end
                    // trackPoints is empty, so checkPath returns checkVector and nothing is
                    // destroyed.
                    if (counter != 0)
                    {
                        if (!checkPath().Equals(checkVector))
                        {
                            print("Passed through an Object - " + holder.name);
                            Destroy(holder);
                        }
                    }




                }

                if (Input.GetTouch(0).phase == TouchPhase.Stationary && !stop)
                {

                    if (Input.touchCount <= 1)
                    {
                        print("stationary");

                    }


                }


                if (Input.GetTouch(0).phase == TouchPhase.Moved && !stop)
                {

                    // Keyboard shortcuts are read only during a moving touch: Q clears drawn
                    // lines, W pauses the editor and R reloads the scene.
                    if (Input.GetKeyDown(KeyCode.Q))
                    {
                        GameObject[] drawn = GameObject.FindGameObjectsWithTag("Drawn");
                        foreach (GameObject go in drawn)
                        {
                            Destroy(go);
                        }
                    }

                    if (Input.GetKeyDown(KeyCode.W))
                    {
                        Debug.Break();
                    }

                    if (Input.GetKeyDown(KeyCode.R))
                    {
                        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                    }


                    // With holdTime 0.1 and 0.016 s per moved frame, sampling starts on the 7th
                    // frame, since 7 × 0.016 = 0.112.
                    acumTime += Input.GetTouch(0).deltaTime;

                    if (acumTime >= holdTime)
                    {
                        // Converts the touch into a world ray and queries 2D physics from its
                        // origin; the tag of the collider found decides between drawing area and
                        // obstacle.
                        Ray newRay = cam.ScreenPointToRay(Input.GetTouch(0).position);
                        RaycastHit2D hit = Physics2D.Raycast(newRay.origin, newRay.direction);


                        // Skips frames with no hit, or where the hit point equals the last
                        // point, avoiding zero-length segments.
                        if (hit && hit.point != lastPos)
                        {
                            //If in Drawing Area
                            if (hit.transform.tag == "DrawingArea")
                            {

                                // Normal drawing; the else branch handles a stroke that is
                                // currently blocked.
                                if (!intersected)
                                {
                                    //First ball - Create a Holder
                                    if (lastPos.Equals(checkVector))
                                    {
                                        // Holders are numbered per stroke, so the third stroke
                                        // gets "Holder3". The "Holder" tag is what checks in later
                                        // strokes treat as an obstacle.
                                        counter++;

                                        holder = new GameObject("Holder" + counter);
                                        holder.tag = "Holder";

                                        lastPos = hit.point;
                                        createBall(hit.point);
                                        happenOnce = true;

                                        trackPoints.Add(hit.point);


                                    } //Skip the first Ball
                                    else
                                    {
                                        // With no ink left, new points are ignored but the stroke
                                        // stays open.
                                        if (drawingSlider.value != 0)
                                        {
                                            // The point is added before checking so checkPath
                                            // tests the segment just drawn. On a crossing the
                                            // point is removed again, and lastPos stays at the
                                            // last good point.
                                            trackPoints.Add(hit.point);

                                            if (checkPath().Equals(checkVector))
                                            {
                                                print("Path OK");


                                                if (holder != null)
                                                {
                                                    // Every accepted point gets a ball; fillGaps adds a
                                                    // line and collider only when the step exceeds
                                                    // MinimumDistanceBetweenBalls.
                                                    createBall(hit.point);
                                                    fillGaps(lastPos, hit.point, MinimumDistanceBetweenBalls);
                                                }


                                                lastPos = hit.point;

                                            }
                                            else
                                            {
                                                print("Passed through an Object");
                                                trackPoints.RemoveAt(trackPoints.Count - 1);
                                                // From here on the stroke is blocked until a clear
                                                // path from lastPos to the finger is found.
                                                intersected = true;

                                            }
                                        }








                                    }

                                }
                                else
                                {

                                    // Casts from lastPos to the finger and joins the distinct tags
                                    // hit into one space-separated string, such as "Wall Drawn ".
                                    Vector2 forwardCheck = hit.point - lastPos;
                                    RaycastHit2D[] hits = Physics2D.RaycastAll(lastPos, forwardCheck, Vector2.Distance(lastPos, hit.point));
                                    HashSet<string> hitTags = new HashSet<string>();
                                    string joinedTags = string.Empty;

                                    foreach (RaycastHit2D h in hits)
                                    {
                                        hitTags.Add(h.transform.tag);
                                    }

                                    foreach (string k in hitTags)
                                    {
                                        joinedTags += k + " ";
                                    }

                                    // A wall or holder in the way keeps the red line running from
                                    // lastPos to the finger.
                                    if (joinedTags.Contains("Wall") || joinedTags.Contains("Holder"))
                                    {

                                        setDirectionLinePositions(directionLine, lastPos, hit.point);

                                    }

                                    if (!joinedTags.Contains("Wall") && joinedTags.Contains("Holder"))
                                    {
                                        setDirectionLinePositions(directionLine, lastPos, hit.point);
                                    }

                                    if (joinedTags.Contains("Drawn") && !joinedTags.Contains("Wall") && !joinedTags.Contains("Holder"))
                                    {
                                        if (directionLine != null)
                                            Destroy(directionLine.gameObject);


                                        intersected = false;

                                    }

                                    // With neither wall nor holder in the way, the line is removed
                                    // and drawing resumes from lastPos. A path that hits only
                                    // "Drawn" also passes the test above.
                                    if (!joinedTags.Contains("Wall") && !joinedTags.Contains("Holder"))
                                    {
                                        if (directionLine != null)
                                            Destroy(directionLine.gameObject);


                                        intersected = false;
                                    }






                                }



                            }
                            else
                            {

                                // The finger is off the drawing area: a wall or holder under it
                                // blocks the stroke, and any other tag leaves it unblocked.
                                if (!intersected)
                                {

                                    string hitTag = hit.transform.tag;

                                    if (hitTag == "Holder" || hitTag == "Wall")
                                    {
                                        intersected = true;
                                        setDirectionLinePositions(directionLine, lastPos, hit.point);

                                    }

                                }
                                else
                                {
                                    // Already blocked: the red line keeps following the finger.
                                    setDirectionLinePositions(directionLine, lastPos, hit.point);


                                }


                            }





                        }



                    }


                }


                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {

                    print("Ended");

                    // A touch that was blocked by stop only clears the flag, so the next touch can
                    // draw.
                    if (stop)
                        stop = false;
                    else
                    {
                        // Only a stroke that created a holder gets physics, and only once per
                        // holder. gravityScale 2 doubles the gravity it falls with.
                        if (happenOnce)
                        {
                            happenOnce = false;


                            // Resetting to the sentinel makes the next accepted point start a new
                            // holder.
                            lastPos = checkVector;

                            //Create a new Rigidbody
                            if (holder.GetComponent<Rigidbody2D>() == null)
                            {
                                holder.AddComponent<Rigidbody2D>();
                                rb = holder.GetComponent<Rigidbody2D>();
                                rb.gravityScale = 2f;




                            }
                        }

                        //Reset Bool
                        intersected = false;

                        //Destroy the direction line
                        if (directionLine != null) Destroy(directionLine.gameObject);


                        //Check if it passed through an Object when it ended the drawing (Quick Movements)

                        if (!checkPath().Equals(checkVector))
                        {

                            print("Passed through an Object - End of Touch");
                            Destroy(holder);
                        }


                        //Empty trackPoints
                        trackPoints.Clear();

                        //Empty dictionaries
                        dictionaryForward.Clear();
                        dictionaryBackward.Clear();

                        //Set RayCount to 0
                        countRays = 0;
                        acumTime = 0f;
                        drawingLength = 0;


                        // Out of ink: blocks the next touch from drawing.
                        if(drawingSlider.value == 0)
                        {
                            stop = true;
                        }
                        

                    }



                } 


            }


        }

    }


    /// <summary>
    /// Walks trackPoints down from startIndex to stopIndex + 1 and raycasts each segment toward its
    /// earlier point, skipping keys already in dictionaryBackward. Returns the earlier point of the
    /// first segment that hits a wall or holder, or checkVector if none does.
    /// </summary>
    Vector2 checkPathBackward(int startIndex, int stopIndex)
    {
        for (int i = startIndex; i > stopIndex; i--)
        {


            Vector2 current = trackPoints[i];
            Vector2 previous = trackPoints[i - 1];

            Vector3 direction = previous - current;

            string key = current.ToString() + previous.ToString();

            if (!dictionaryBackward.ContainsKey(key)) //No intersection between those 2 points or it wasn't checked yet
            {
                dictionaryBackward.Add(key, 1);
                RaycastHit2D[] hits = Physics2D.RaycastAll(current, direction, Vector2.Distance(previous, current));


                if (hits.Length != 0)
                {
                    // Tags are concatenated with no separator; Contains still finds "Wall" or
                    // "Holder" anywhere in the text.
                    string s = string.Empty;

                    foreach (RaycastHit2D h in hits)
                    {
                        s += h.transform.tag;
                    }



                    if (s.Contains("Wall") || s.Contains("Holder"))
                    {
                        return previous;
                    }
                }

            }

        }


        return checkVector;
    }



    /// <summary>
    /// Walks trackPoints up from startIndex to stopIndex - 1 using its own dictionary, and returns
    /// the start point of the first segment that crosses a wall or holder, or checkVector.
    /// </summary>
    Vector2 checkPathForward(int startIndex, int stopIndex)
    {
        for (int i = startIndex; i < stopIndex; i++)
        {

            Vector2 current = trackPoints[i];
            Vector2 previous = trackPoints[i + 1];

            Vector3 direction = previous - current;

            string key = previous.ToString() + current.ToString();

            if (!dictionaryForward.ContainsKey(key)) //No intersection between those 2 points or it wasn't checked yet
            {
                dictionaryForward.Add(key, 1);
                RaycastHit2D[] hits = Physics2D.RaycastAll(current, direction, Vector2.Distance(current, previous));


                if (hits.Length != 0)
                {
                    string s = string.Empty;

                    foreach (RaycastHit2D h in hits)
                    {
                        s += h.transform.tag;
                    }



                    if (s.Contains("Wall") || s.Contains("Holder"))
                    {
                        return current;
                    }
                }

            }

        }


        return checkVector;
    }



    /// <summary>
    /// Checks the whole stroke from the newest point back to the first segment.
    /// </summary>
    Vector2 checkPath()
    {
        // With points P0, P1 and P2 it tests P2→P1, then P1→P0. Segments already recorded are
        // skipped, so during drawing usually only the newest segment costs a raycast.
        for (int i = trackPoints.Count - 1; i > 0; i--)
        {


            Vector2 current = trackPoints[i];
            Vector2 previous = trackPoints[i - 1];

            Vector3 direction = previous - current;

            string key = current.ToString() + previous.ToString();

            if (!dictionaryBackward.ContainsKey(key)) //No intersection between those 2 points or it wasn't checked yet
            {
                dictionaryBackward.Add(key, 1);
                RaycastHit2D[] hits = Physics2D.RaycastAll(current, direction, Vector2.Distance(previous, current));


                if (hits.Length != 0)
                {
                    string s = string.Empty;

                    foreach (RaycastHit2D h in hits)
                    {
                        s += h.transform.tag;
                    }



                    // Hits tagged "Drawn", such as the stroke's own colliders, do not count as a
                    // crossing.
                    if (s.Contains("Wall") || s.Contains("Holder"))
                    {
                        // Returns the earlier endpoint of the crossing segment; callers only
                        // compare the result with checkVector.
                        return previous;
                    }
                }

            }

        }


        return checkVector;
    }


    /// <summary>
    /// Parents the ball to the current holder and charges 0.1 ink. For example, drawingAmount 10
    /// with the value at 7.55 shows "75%", because the cast truncates.
    /// </summary>
    void createBall(Vector2 position)
    {

        GameObject ball = Instantiate(ballPrefab, position, Quaternion.identity);
        ball.transform.parent = holder.transform;
        drawingSlider.value -= 0.1f;
        drawingPercentage.text = (int)((drawingSlider.value / drawingAmount) * 100) + "%";
    }

    /// <summary>
    /// Replaces any existing direction line. It draws nothing when pos is within 3 units of
    /// checkVector, which is the case while lastPos still holds the sentinel.
    /// </summary>
    void renderDirectionLine(Vector3 pos, Vector3 nextPos)
    {

        if (directionLine != null)
            Destroy(directionLine.gameObject);

        if (Vector3.Distance(pos, checkVector) < 3f)
            return;

        directionLine = new GameObject("Line").AddComponent<LineRenderer>();
        Vector3[] positions = { pos, nextPos };
        directionLine.SetPositions(positions);
        directionLine.material = lineMaterial;
        directionLine.sortingOrder = 2;
        directionLine.positionCount = 2;
        directionLine.startColor = Color.red;
        directionLine.endColor = Color.red;
        directionLine.startWidth = lineSize;
        directionLine.endWidth = lineSize;
        directionLine.useWorldSpace = false;
        directionLine.gameObject.layer = 2; //Direction Line - Ignore Raycast
        directionLine.tag = "DirectionLine";

    }

    /// <summary>
    /// Moves the existing line or creates a new one. Callers pass directionLine, so the null test
    /// and the update refer to the same line.
    /// </summary>
    void setDirectionLinePositions(LineRenderer li, Vector3 pointA, Vector3 pointB)
    {

        if (li != null)
        {

            Vector3[] positions = { pointA, pointB };
            directionLine.SetPositions(positions);

        }
        else
        {
            renderDirectionLine(pointA, pointB);
        }

    }

    /// <summary>
    /// When A and B are more than dis apart, draws one black line between them with a matching box
    /// collider, both tagged "Drawn" under the holder, and charges the length as ink.
    /// </summary>
    void fillGaps(Vector3 A, Vector3 B, float dis)
    {



        //Adjust Vectors Position
        A.z = A.z + distanceFromScreen;
        // Both points get the same z offset, so the distance is unchanged: A(0,0) and B(3,4) stay
        // 5 apart.
        B.z = B.z + distanceFromScreen;

        Vector3[] positions = { A, B };

        float nDis = Vector3.Distance(A, B);

        if (nDis > dis)
        {
            line = new GameObject("Line").AddComponent<LineRenderer>();
            line.sortingOrder = 1;
            line.material = lineMaterial;
            line.positionCount = 2;
            line.SetPositions(positions);
            line.startWidth = lineSize;
            line.startColor = Color.black;
            line.endColor = Color.black;
            line.endWidth = lineSize;
            line.useWorldSpace = false;
            line.tag = "Drawn";
            line.transform.parent = holder.transform;

            //Create Collider
            BoxCollider2D colli = new GameObject("BoxCollider").AddComponent<BoxCollider2D>();
            colli.tag = "Drawn";
            colli.transform.parent = line.transform;
            float distance = Vector3.Distance(A, B);
            // The collider is as long as the segment and lineSize thick; it is then centred
            // between the points and rotated onto the segment, so dir (1,1) gives 45°.
            colli.size = new Vector3(distance, lineSize, lineSize);


            // Ink costs the segment length on top of the 0.1 that createBall charges per ball.
            drawingLength += distance;
            drawingSlider.value -= distance;


            //Set the Center of the Collider in the middle of the 2 points
            Vector3 position = (A + B) / 2;
            colli.transform.position = position;

            //Rotate Collider 
            Vector3 dir = B - A;
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            colli.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
        else
        {
            return;
        }






    }

    /// <summary>
    /// With the drawing area inactive, touch rays no longer hit the "DrawingArea" tag, so no new
    /// points are taken.
    /// </summary>
    public void stopDrawing(bool b)
    {
        if (b)
        {
            drawingArea.SetActive(false);
        }
        else
        {
            drawingArea.SetActive(true);
        }
    }

    /// <summary>
    /// Removes every object tagged "Drawn", which covers lines and colliders; holders and balls
    /// remain.
    /// </summary>
    public void deleteLines()
    {
        GameObject[] drawn = GameObject.FindGameObjectsWithTag("Drawn");
        foreach (GameObject go in drawn)
        {
            Destroy(go);
        }
    }
}
