/*
 * Lets the player draw a physical shape by dragging the mouse across objects tagged DrawArea. Each
 * stroke gets a new holder object. Points under the cursor become ball prefabs, and fillGaps
 * bridges consecutive points with a line and a box collider; all of these are parented to the
 * holder and offset in z by distanceFromScreen. When a segment would cross an object tagged
 * unDrawAble, or the cursor moves onto a holder, player or wall, drawing pauses and a direction
 * line follows the cursor until a clear path back is found. Releasing the button gives the holder
 * a Rigidbody held to the board plane and resets the stroke state.
 */
using System.Collections.Generic;
using UnityEngine;

public class ImprovedDraw : MonoBehaviour
{
    #region Variables
    private GameObject holder;
    private Rigidbody rb;
    public Camera cam;
    /// <summary>
    /// lastPos starts at, and is reset to, the same far-off value as checkVector; that equality
    /// marks a stroke with no points yet.
    /// </summary>
    private Vector3 lastPos = new Vector3(-1000f, -1000f, -1000f);
    public Material mat;
    public GameObject ballPrefab;
    /// <summary>
    /// Z offset of balls, lines and colliders from the board surface; while drawing is paused it
    /// also lifts lastPos.
    /// </summary>
    public float distanceFromScreen = -0.4f;
    /// <summary>
    /// Minimum gap between two points for fillGaps to build a bridging segment.
    /// </summary>
    public float dis = 0.05f;
    public float lineSize = 0.05f;
    private LineRenderer line;

    private LineRenderer directionLine;
    private List<Vector3> trackPoints;
    private Dictionary<string, int> dictionary;

    private int counter;
    private int countRays;

    /// <summary>
    /// flag stays true until the current stroke has made its holder; flagForMouseUp records that a
    /// holder exists and still needs its Rigidbody.
    /// </summary>
    private bool flag;
    private bool flagForMouseUp;
    /// <summary>
    /// True while drawing is paused because the path was blocked.
    /// </summary>
    private bool intersectFlag;
    private Vector3 checkVector;
    #endregion

    void Start()
    {
        flag = true;
        flagForMouseUp = false;
        trackPoints = new List<Vector3>();
        dictionary = new Dictionary<string, int>();
        checkVector = new Vector3(-1000f, -1000f, -1000f);
    }

    void Update()
    {
        // Release ends the stroke. A holder made during it gets a Rigidbody with rotation and z
        // position frozen, so the shape moves only in x and y and never spins.
        if (Input.GetMouseButtonUp(0))
        {
            if(flagForMouseUp)
            {
                holder.AddComponent<Rigidbody>();
                rb = holder.GetComponent<Rigidbody>();
                rb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
                flagForMouseUp = false;
            }

            // Resetting lastPos to the sentinel makes the next press start a fresh stroke, and
            // flag lets that stroke create its own holder.
            flag = true;
            intersectFlag = false;
            lastPos = checkVector;

            if (directionLine != null) Destroy(directionLine.gameObject);
            trackPoints.Clear();
            dictionary.Clear();

            print(countRays);
            countRays = 0;
        }

        // Pressing W pauses play in the editor through Debug.Break.
        if (Input.GetKeyDown(KeyCode.W))
        {
            Debug.Break();
        }

        if (Input.GetMouseButton(0))
        {
            // While the button is held, each frame casts from the cursor into the scene; a frame
            // whose ray hits no collider does nothing.
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform.gameObject.tag == "DrawArea")
                {
                    if (!intersectFlag)
                    {
                        // Frames where the cursor has not moved on the board are skipped, so the
                        // same point is not added twice in a row.
                        if (hit.point != lastPos)
                        {
                            Vector3 currentPos = hit.point;

                            // First point of a stroke: the holder is made once, named with a
                            // running counter such as Holder1, then Holder2, before createBall
                            // parents anything to it.
                            if (lastPos.Equals(checkVector))
                            {
                                if (flag)
                                {
                                    counter++;
                                    holder = new GameObject("Holder" + counter);
                                    flag = false;
                                    flagForMouseUp = true;
                                }

                                lastPos = currentPos;
                                createBall(currentPos);
                                trackPoints.Add(currentPos);
                            }
                            else
                            {
                                RaycastHit rayHit;
                                // Later points cast from the previous point toward the new one,
                                // limited to their distance. A hit tagged unDrawAble blocks the
                                // segment; any other hit, or none, lets it be drawn.
                                Vector3 direction = currentPos - lastPos;
                                Ray ray1 = new Ray(lastPos, direction);
                                Debug.DrawRay(lastPos, direction, Color.yellow);

                                if (Physics.Raycast(ray1, out rayHit, Vector3.Distance(lastPos, currentPos)))
                                {
                                    if (rayHit.transform.tag != "unDrawAble")
                                    {
                                        createBall(currentPos);
                                        fillGaps(lastPos, currentPos, dis);
                                        lastPos = currentPos;
                                    }
                                    else
                                    {
                                        // Pausing lifts lastPos by distanceFromScreen, so later
                                        // checks run at the depth of the drawn balls and lines
                                        // rather than at the board surface.
                                        intersectFlag = true;
                                        lastPos.z = lastPos.z + distanceFromScreen;
                                    }
                                }
                                else
                                {
                                    createBall(currentPos);
                                    fillGaps(lastPos, currentPos, dis);
                                    lastPos = currentPos;
                                    print("No ray");
                                }
                            }
                        }
                    }
                    else
                    {
                        /* i've created a temporary Vector3 (endpoint) because if intersectFlag you have to leave the board horizontaly from a specific angle.
                         * RaycastAll is checking in that area to avoid bugs */
                        Vector3 endPoint = new Vector3(hit.point.x, hit.point.y, hit.point.z + distanceFromScreen);
                        Vector3 direction = endPoint - lastPos;
                        /* RaycastAll is checking for any collisions before let the Line renderer escape from unDrawAble area.
                         * i.e you drawn something near the obstacle, you escape with the line renderer and in other corner of the board you
                         * can get through an obstacle. */
                        RaycastHit[] rayHit = Physics.RaycastAll(lastPos, direction, Vector3.Distance(endPoint, lastPos));
                        List<string> hitNames = new List<string>();

                        foreach(RaycastHit r in rayHit)
                        {
                            hitNames.Add(r.transform.name);
                        }

                        // Nothing lies between the paused point and the cursor, so the direction
                        // line is removed, lastPos drops back to board depth and drawing resumes
                        // from there.
                        if(hitNames.Count == 0)
                        {
                            if(directionLine != null)
                            {
                                Destroy(directionLine.gameObject);
                            }

                            lastPos.z = lastPos.z - distanceFromScreen;
                            intersectFlag = false;
                        }
                        else if(hitNames.Contains("BallCollider") || hitNames.Contains("ballPrefab(Clone)"))
                        {
                            RaycastHit rayHit1;
                            Ray ray1 = new Ray(lastPos, direction);
                            Debug.DrawRay(lastPos, direction * 10, Color.cyan);

                            if (Physics.Raycast(ray1, out rayHit1, Vector3.Distance(lastPos, endPoint)))
                            {
                                if(rayHit1.transform.tag != "unDrawAble")
                                {
                                    if (directionLine != null)
                                    {
                                        Destroy(directionLine.gameObject);
                                    }

                                    lastPos.z = lastPos.z - distanceFromScreen;
                                    intersectFlag = false;
                                }
                            }
                        }
                        else
                        {
                            /* continue intersecting. */
                            setDirectionLinePositions(directionLine, lastPos, endPoint);
                        }
                    }
                }
                else if(!intersectFlag)
                {
                    // The cursor is off the board while drawing. A hit on a Rigidbody's collider
                    // reports the Rigidbody's transform, so a finished shape shows up under its
                    // Holder name. Such names, or Player or wall, pause drawing and start the
                    // direction line between the lifted lastPos and the lifted hit point.
                    string hitName = hit.transform.gameObject.name;

                    if (hitName.Contains("Holder") || hitName.Contains("Player") || hitName.Contains("wall"))
                    {
                        intersectFlag = true;
                        lastPos.z = lastPos.z + distanceFromScreen;
                        Vector3 endPoint = new Vector3(hit.point.x, hit.point.y, hit.point.z + distanceFromScreen);
                        setDirectionLinePositions(directionLine, lastPos, endPoint);
                    }
                }
                else
                {
                    // Already paused and off the board: the direction line follows the raw hit
                    // point, without the z offset.
                    Vector3 endPoint = new Vector3(hit.point.x, hit.point.y, hit.point.z);
                    setDirectionLinePositions(directionLine, lastPos, endPoint);
                }
            }
        }
    }

    private Vector3 checkPath()
    {
        int count = trackPoints.Count;

        for (int i = count - 1; i> 1; i--)
        {
            Vector3 current = trackPoints[i];
            Vector3 previous = trackPoints[i - 1];
            Vector3 direction = previous - current;

            current.z = current.z + distanceFromScreen;
            previous.z = previous.z + distanceFromScreen;

            string key = current.ToString() + previous.ToString();

            if(!dictionary.ContainsKey(key))
            {
                dictionary.Add(key, 1);

                RaycastHit rayHit;
                Ray ray1 = new Ray(current, direction);

                if (Physics.Raycast(ray1, out rayHit, Vector3.Distance(current, previous)))
                {
                    countRays += 1;
                    string hitName = rayHit.transform.name;

                    if (hitName.Contains("Holder") || hitName == "Player" || hitName.Contains("wall"))
                    {
                        return previous;
                    }
                }
            }
        }

        return checkVector;
    }

    /// <summary>
    /// Each ball sits distanceFromScreen off its board point with identity rotation, is tagged
    /// drawn and is parented to the current holder, so the holder must already exist.
    /// </summary>
    private void createBall(Vector3 pos)
    {
        GameObject ballGO = Instantiate(ballPrefab, new Vector3(pos.x, pos.y, pos.z + distanceFromScreen), new Quaternion(0, 0, 0, 1));
        ballGO.transform.parent = holder.transform;
        ballGO.gameObject.tag = "drawn";
    }

    /// <summary>
    /// Any earlier direction line is destroyed first. No new one is made when pos is within 3 units
    /// of the sentinel: an unset lastPos lifted to (-1000, -1000, -1000.4) is 0.4 away, so no line
    /// appears before the stroke has a real point.
    /// </summary>
    private void renderDirectionLine(Vector3 pos, Vector3 nextPos)
    {
        if(directionLine != null)
        {
            Destroy(directionLine.gameObject);
        }

        if (Vector3.Distance(pos, checkVector) < 3.0f)
            return;

        directionLine = new GameObject("Line").AddComponent<LineRenderer>();
        Vector3[] positions = { pos, nextPos };
        directionLine.positionCount = 2;
        directionLine.SetPositions(positions);
        directionLine.startWidth = lineSize;
        directionLine.endWidth = lineSize;
        // Positions are local, but this line object is created at the origin with no parent, so
        // they match world positions.
        directionLine.useWorldSpace = false;
        directionLine.tag = "drawn";
    }

    /// <summary>
    /// Every call passes the directionLine field as li, so the update branch writes to that same
    /// line; when none exists, renderDirectionLine builds one.
    /// </summary>
    private void setDirectionLinePositions(LineRenderer li, Vector3 pointA, Vector3 pointB)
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
    /// Both ends get the same z offset as the balls. Only gaps longer than dis get a segment: with
    /// dis 0.05, A=(0,0,-0.4) and B=(0.3,0.4,-0.4) are 0.5 apart, so a line and collider are built.
    /// </summary>
    private void fillGaps(Vector3 A, Vector3 B, float dis)
    {
        A.z = A.z + distanceFromScreen;
        B.z = B.z + distanceFromScreen;

        Vector3[] positions = { A, B };

        float distance = Vector3.Distance(A, B);

        if (distance > dis)
        {
            //create line.
            line = new GameObject("Line").AddComponent<LineRenderer>();
            line.material = mat;
            line.positionCount = 2;
            line.SetPositions(positions);
            line.startWidth = lineSize;
            line.endWidth = lineSize;
            line.useWorldSpace = false;
            line.tag = "drawn";
            // Parenting makes the segment move with the shape once the holder has a Rigidbody. The
            // holder is created at the origin and not moved while drawing, so the local line
            // positions still equal the world points here.
            line.transform.parent = holder.transform;
            
            //set collider for collisions.
            BoxCollider collider = new GameObject("BallCollider").AddComponent<BoxCollider>();
            collider.transform.parent = line.transform;
            collider.size = new Vector3(0.1f, 0.1f, Vector3.Distance(A, B));
            Vector3 colliderPos = (A + B) / 2.0f;
            collider.transform.position = colliderPos;
            Vector3 colliderDir = B - A;
            collider.transform.rotation = Quaternion.LookRotation(colliderDir);
        }
        else
        {
            return;
        }
    }
}
