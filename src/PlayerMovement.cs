using UnityEngine;
using UnityEngine.UI;

public class PlayerMovement : MonoBehaviour
{
    // Create a private GameObject we will use as our player object
    public GameObject RightSidePrefab;
    public GameObject startPosition;

    // Create arrays of all wheel joints we will use
    private WheelJoint2D[] wheelJointsRight;
    private WheelJoint2D[] wheelJointsLeft;

    // Create Motors for joints to control speed as well as how hard to break (if we chose to)
    private JointMotor2D motorBackRight;
    private JointMotor2D motorFrontRight;

    // Torque allows us to apply a rotation to the car body when player is off ground.
    private float torqueDir;

    // Hold our rigidbodies for our wheel and body of our rover.
    private Rigidbody2D rearWheel_Right;
    private Rigidbody2D frontWheel_Right;
    private GameObject carBodyRight;


    // Set some bools to direct description.
    public Slider SpeedSlider;
    private Rigidbody2D rbRight;
    private Rigidbody2D rbLeft;
    private bool gasDown;
    private bool breaksDown;


    // ------------------------------------------
    public Camera cam;
    private SmoothFollow2D sf;
    private bool MoveRight;
    private bool MoveLeft;

    // ------------------------------------------
    public float maxFwdSpeed = -5000f;
    public float maxBwdSpeed = 2000f;
    public float accelerationRate = 1000f;
    public float decelerationRate = -100f;
    public float brakeSpeed = 3000f;
    private bool rightSide = true;
    private float rotateSpeed = 2f;

    // -----PULLBACK--------------------------------
    public float LeftSide_RightPull = 30f;
    public float LeftSide_LeftPull = -20f;
    public float RightSide_RightPull = 30f;
    public float RightSide_LeftPull = -20f;
    private bool pullRightBool;
    private bool pullLeftBool;
    // ------------------------------------------

    private bool InstantiateNewPrefab;
    private bool stuck;
    private bool isGrounded;
    private bool stopGasTimer;
    private float GasTimer;
    private float delay = .15f;
    private float Timer;

    private GameObject ActivePlayer;
    private GameObject fromToBack;
    private GameObject fromToFront;
    private GameObject from;
    private GameObject to;
    private GameObject toBack;
    private GameObject toFront;

    // Sprites
    private Sprite BodyLeft;
    private Sprite BodyRight;
    private Sprite Wheels;

    // Start is called before the first frame update
    void Start()
    {

        // Instantiate our player
        ActivePlayer = Instantiate(RightSidePrefab);

        // Attach our camera to our rover
        sf = cam.GetComponent<SmoothFollow2D>();
        sf.target = ActivePlayer.transform.GetChild(0).transform;

        // Get our car body as a Game Object as well as other objects we will use to make sure player cannot flip completely upside down.
        carBodyRight = ActivePlayer.transform.GetChild(0).gameObject;
        from = ActivePlayer.transform.GetChild(0).transform.GetChild(0).gameObject;
        to = ActivePlayer.transform.GetChild(0).transform.GetChild(1).gameObject;
        fromToBack = ActivePlayer.transform.GetChild(0).transform.GetChild(2).gameObject;
        toBack = ActivePlayer.transform.GetChild(1).transform.GetChild(0).gameObject;
        toFront = ActivePlayer.transform.GetChild(2).transform.GetChild(0).gameObject;
        fromToFront = ActivePlayer.transform.GetChild(0).transform.GetChild(3).gameObject;

        // Get our components we need to controll our car. Wheels, body.
        wheelJointsRight = carBodyRight.GetComponents<WheelJoint2D>();
        rearWheel_Right = ActivePlayer.transform.GetChild(1).GetComponent<Rigidbody2D>();
        frontWheel_Right = ActivePlayer.transform.GetChild(2).GetComponent<Rigidbody2D>();

        // Here we set our motors
        motorBackRight = wheelJointsRight[0].motor;
        motorFrontRight = wheelJointsRight[1].motor;

        // Torque is 0 because our player is not rotated off ground
        torqueDir = 0f;

        // Initial value is the current time
        Timer = Time.time;

        SpeedSlider.value = 0;
        carBodyRight.transform.position = startPosition.transform.position;
        rearWheel_Right.transform.position = startPosition.transform.position;
        frontWheel_Right.transform.position = startPosition.transform.position;
    }

    // FixedUpdate is called once per physics step
    void FixedUpdate()
    {

        /*-------------------------------------------
         * Beginning of if statements to check edge cases
         * Check if player is legally upside down
         * Check if player is stuck and adjust him accordingly
         * Check if player is touching ground or hanging off a wall. If they are hanging off the wall we create rotation.
         * If player is touching wall we do nothing
         *-------------------------------------------*/
        if (Time.time > Timer + delay) {
            Timer = Time.time;

            // Ray for checking if we are touching ground or not
            Ray2D ray = new Ray2D(rearWheel_Right.position, Vector2.down);


            // Check if upside down is true and set our flag accordingly
            stuck = checkIfPlayerIsStuck(fromToBack.transform.position, toBack.transform.position);
            // Either probe finding drawn terrain counts as stuck.
            stuck = stuck || checkIfPlayerIsStuck(fromToFront.transform.position, toFront.transform.position);
            InstantiateNewPrefab = checkIfBikeIsUpsideDown(from.transform.position, to.transform.position);
            

            // Check if player is touching the ground or not. Set our variable accordingly
            Debug.DrawRay(ray.origin, ray.direction, Color.blue, 3f);
            // The ray is 3 units long. Any hit that is not the rover's own rear wheel, body or the
            // drawing area counts as ground.
            RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction, 3);
            string hitNames = string.Empty;
            foreach (RaycastHit2D hit in hits)
            {
                if (hit.transform.name != "backWheel_Right" && hit.transform.name != "backWheel_Left" &&
                hit.transform.name != "DrawingArea" && hit.transform.name != "CarBody_Right" && hit.transform.name != "CarBody_Left")
                {
                    hitNames += hit.transform.name;
                }
            }
            // Hit names are concatenated, so an empty string means that every hit within 3 units
            // was one of the ignored parts.
            if (hitNames == string.Empty)
            {
                isGrounded = false;
            }
            else
            {
                isGrounded = true;
            }
        }
        /*-------------------------------------------
        * end of if statements to check edge cases
        *-------------------------------------------*/

        // This will tell player to roll slightly down wall when player is hanging off wall
        if (!isGrounded)
        {
            if (rightSide)
            {
                // Off the ground, the rear motor speed creeps back toward zero by 20 per physics
                // step, but only while its size is above 50. For example, -130 becomes -110, -90,
                // -70 and then -50, and stays at -50.
                if(motorBackRight.motorSpeed < -50)
                {
                    motorBackRight.motorSpeed += 20;
                }
            }
            else
            {
                if(motorBackRight.motorSpeed > 50)
                {
                    motorBackRight.motorSpeed -= 20;
                }
            }
        }

        // This will not allow the wheels to break before accelerating. Stop logic need us to remove
        // from accelerating before we make him break.
        if (GasTimer + 2 < Time.time)
        {
            if (stopGasTimer)
            {
                if (rightSide)
                {
                    if(motorBackRight.motorSpeed < 0)
                    {
                        motorBackRight.motorSpeed += 20;
                    }
                    else
                    {
                        stopGasTimer = false;
                    }
                }
                else
                {
                    if(motorBackRight.motorSpeed > 0)
                    {
                        motorBackRight.motorSpeed -= 20;
                    }
                    else
                    {
                        stopGasTimer = false;
                    }
                }
            }
        }

        // Handling speed here.
        if (gasDown)
        {
            if (rightSide)
            {
                // Holding the gas refreshes GasTimer on every step, so the coast-down above only
                // starts two seconds after release.
                GasTimer = Time.time;
                stopGasTimer = true;
                // On the right side, forward is a negative motor speed. The speed falls by 20 per
                // step while it is above -maxBwdSpeed, so the floor is -2000 with the defaults,
                // not maxFwdSpeed.
                if (motorBackRight.motorSpeed > maxBwdSpeed * -1)
                {
                    motorBackRight.motorSpeed -= 20;
                }
            }
            else
            {
                GasTimer = Time.time;
                stopGasTimer = true;
                // The speed rises by 20 per step while it is below maxBwdSpeed, so with the
                // defaults it tops out at 2000.
                if (motorBackRight.motorSpeed < maxBwdSpeed)
                {
                    motorBackRight.motorSpeed += 20;
                }
            }
        }

        // Handling Break down
        if (breaksDown)
        {
            if (rightSide)
            {
                // Braking moves both motors toward zero by brakeSpeed * deltaTime and clamps them
                // so they never cross zero. At 3000 and a 0.02 s step, that is 60 per step.
                if (motorBackRight.motorSpeed > 0)
                {
                    motorBackRight.motorSpeed = Mathf.Clamp(
                    motorBackRight.motorSpeed - (brakeSpeed * Time.deltaTime),
                    0,
                    maxBwdSpeed
                    );

                    // The front motor is changed only on this local copy, and it is never assigned
                    // back to a wheel joint.
                    motorFrontRight.motorSpeed = Mathf.Clamp(
                    motorFrontRight.motorSpeed - (brakeSpeed * Time.deltaTime),
                    0,
                    maxBwdSpeed
                    );
                }
                else if (motorBackRight.motorSpeed < 0)
                {
                    motorBackRight.motorSpeed = Mathf.Clamp(
                        motorBackRight.motorSpeed + (brakeSpeed * Time.deltaTime),
                        maxFwdSpeed,
                        0
                        );

                    motorFrontRight.motorSpeed = Mathf.Clamp(
                        motorFrontRight.motorSpeed + (brakeSpeed * Time.deltaTime),
                        maxFwdSpeed,
                        0
                        );
                }
            }
            else
            {
                if (motorBackRight.motorSpeed > 0)
                {
                    motorBackRight.motorSpeed = Mathf.Clamp(
                        motorBackRight.motorSpeed - (brakeSpeed * Time.deltaTime),
                        0,
                        maxBwdSpeed
                        );

                    motorFrontRight.motorSpeed = Mathf.Clamp(
                        motorFrontRight.motorSpeed - (brakeSpeed * Time.deltaTime),
                        0,
                        maxBwdSpeed
                        );
                }
                else if (motorBackRight.motorSpeed < 0)
                {
                    motorBackRight.motorSpeed = Mathf.Clamp(
                    motorBackRight.motorSpeed + (brakeSpeed * Time.deltaTime),
                    maxFwdSpeed,
                    0
                    );

                    motorFrontRight.motorSpeed = Mathf.Clamp(
                    motorFrontRight.motorSpeed + (brakeSpeed * Time.deltaTime),
                    maxFwdSpeed,
                    0
                    );
                }
            }
        }

        // Changes Camera on left and right of player.
        float lbounds = 0.2f;
        float rbounds = 0.8f;
        if (MoveRight)
        {
            // Lerping halfway each step never lands exactly on the bound, so the widths are
            // compared after rounding to two decimals. For example, 0.8 goes to 0.5, 0.35, 0.275
            // and so on, until it rounds to 0.20 and the move stops.
            if(System.Math.Round(sf.width, 2) == System.Math.Round(lbounds, 2))
            {
                MoveRight = false;
            }
            else {
                sf.width = Mathf.Lerp(sf.width, lbounds, 0.5f);
            }
        }
        if (MoveLeft)
        {
            if (System.Math.Round(sf.width, 2) == System.Math.Round(rbounds, 2)){
                MoveLeft = false;
            }
            else
            {
                sf.width = Mathf.Lerp(sf.width, rbounds, 0.5f);
            }
        }


        // Now set our prefab and its controlls.
        wheelJointsRight[0].motor = motorBackRight;
        // The slider shows speed as a positive value in the facing direction, so the sign is
        // flipped on the right side, where forward is negative.
        if (rightSide)
        {
            SpeedSlider.value = motorBackRight.motorSpeed * -1;
        }
        else
        {
            SpeedSlider.value = motorBackRight.motorSpeed * 1;
        }

    }
    /// <summary>
    /// This casts along the body's segment between the from and to markers. It returns true if
    /// anything tagged Wall or Drawn lies across that segment.
    /// </summary>
    private bool checkIfBikeIsUpsideDown(Vector3 from, Vector3 to)
    {
        Ray2D ray = new Ray2D(from, (to - from));
        RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction, Vector3.Distance(from, to));
        Debug.DrawRay(ray.origin, ray.direction, Color.red, Vector3.Distance(from, to));
        string hitTags = string.Empty;
        foreach (RaycastHit2D hit in hits)
        {
            hitTags += hit.transform.tag;
        }
        // Tags are concatenated before the search, so a match anywhere in the joined string
        // counts.
        if (hitTags.Contains("Wall") || hitTags.Contains("Drawn"))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The cast reaches 1.5 times the distance between the markers, past the wheel marker, and only
    /// looks for Drawn tags.
    /// </summary>
    private bool checkIfPlayerIsStuck(Vector3 f, Vector3 to)
    {
        Ray2D ray = new Ray2D(f, (to - f));
        RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction, Vector3.Distance(f, to) * 1.5f);
        Debug.DrawRay(ray.origin, ray.direction, Color.black, Vector3.Distance(f, to));
        string hitTags = string.Empty;
        foreach (RaycastHit2D hit in hits)
        {
            hitTags += hit.transform.tag;
        }
        if (hitTags.Contains("Drawn"))
        {
            return true;
        }
        return false;
    }
    public GameObject GetActivePlayer()
    {
        return ActivePlayer;
    }
    // When player reaches finish line we change sides.
    public void rotateChange()
    {
        // The rover is rebuilt when the body segment crosses a Wall or Drawn object, or when the
        // vehicle is airborne. Whether this happens depends on the flags from the last delayed
        // check in FixedUpdate.
        if(InstantiateNewPrefab || !isGrounded)
        {
            // When we change sides, we destroy our car and make a copy on the opposite side of the finish line
            Vector3 pastRoverPosition = ActivePlayer.transform.GetChild(0).transform.position;
            Vector3 pastRearWheelPosition = ActivePlayer.transform.GetChild(1).transform.position;
            Vector3 pastFrontWheelPosition = ActivePlayer.transform.GetChild(2).transform.position;

            Destroy(ActivePlayer);
            // A fresh prefab is made, so every cached child and component reference below has to
            // be fetched again. Their child order has to match the order used in Start.
            ActivePlayer = Instantiate(RightSidePrefab);

            // The camera follows the new body child, as in Start.
            sf.target = ActivePlayer.transform.GetChild(0).transform;
            carBodyRight = ActivePlayer.transform.GetChild(0).gameObject;
            from = ActivePlayer.transform.GetChild(0).transform.GetChild(0).gameObject;
            to = ActivePlayer.transform.GetChild(0).transform.GetChild(1).gameObject;
            fromToBack = ActivePlayer.transform.GetChild(0).transform.GetChild(2).gameObject;
            toBack = ActivePlayer.transform.GetChild(1).transform.GetChild(0).gameObject;
            fromToFront = ActivePlayer.transform.GetChild(0).transform.GetChild(3).gameObject;
            toFront = ActivePlayer.transform.GetChild(2).transform.GetChild(0).gameObject;

            wheelJointsRight = carBodyRight.GetComponents<WheelJoint2D>();
            rearWheel_Right = ActivePlayer.transform.GetChild(1).GetComponent<Rigidbody2D>();
            frontWheel_Right = ActivePlayer.transform.GetChild(2).GetComponent<Rigidbody2D>();

            // The new parts are put back where the old ones were, so the vehicle does not jump to
            // the prefab's default spot.
            carBodyRight.transform.position = pastRoverPosition;
            rearWheel_Right.transform.position = pastRearWheelPosition;
            frontWheel_Right.transform.position = pastFrontWheelPosition;

            // Skins come from the names saved in PlayerPrefs and are loaded from Resources. The
            // wheels use one shared sprite key.
            carBodyRight.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(PlayerPrefs.GetString("PlayerBodyRight"));
            rearWheel_Right.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(PlayerPrefs.GetString("PlayerWheels"));
            frontWheel_Right.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(PlayerPrefs.GetString("PlayerWheels"));
            
        }
        // In edge cases where we are stuck we want to raise the player enough so he can rotate.
        if (stuck)
        {
            print("Stuck");
            Vector3 change = Vector3.up * 3f;
            carBodyRight.transform.position = carBodyRight.transform.position + change;
            rearWheel_Right.transform.position = rearWheel_Right.transform.position + change;
            frontWheel_Right.transform.position = frontWheel_Right.transform.position + change;
        }
        if (rightSide)
        {

            // here we are allowing the player to change sides. Sets the direction of the player.
            // Also changes how the camera looks based on what side he orientates to.
            motorBackRight.motorSpeed = 0;
            // The body is flipped only when its x scale is positive. This makes the side change
            // set a direction, rather than toggle a mirror each call.
            if (carBodyRight.transform.localScale.x > 0)
            {
                carBodyRight.transform.localScale =
                    new Vector3(carBodyRight.transform.localScale.x * -1, carBodyRight.transform.localScale.y, carBodyRight.transform.localScale.z);
            }

            // The camera's follow width then eases toward 0.8 in FixedUpdate.
            MoveLeft = true;
            MoveRight = false;
            rightSide = false;

        }
        else
        {
            motorBackRight.motorSpeed = 0;
            // Going back to the right side, the flip runs only when the x scale is negative, and
            // the width eases toward 0.2.
            if (carBodyRight.transform.localScale.x < 0)
            {
                carBodyRight.transform.localScale =
                    new Vector3(carBodyRight.transform.localScale.x * -1, carBodyRight.transform.localScale.y, carBodyRight.transform.localScale.z);
            }

            MoveRight = true;
            MoveLeft = false;
            rightSide = true;
        }
    }
    public GameObject getPlayer()
    {
        return ActivePlayer;
    }
    public void pullRight()
    {
        pullRightBool = true;
    }
    public void pullLeft()
    {
        pullLeftBool = true;
    }
    public void pressDownGas()
    {
        gasDown = true;
    }
    public void pressUpGas()
    {
        gasDown = false;
    }
    public void pressDownBreaks()
    {
        breaksDown = true;
    }
    public void pressUpBreaks()
    {
        breaksDown = false;
    }

    // Chnage skins for player.
    public void setBodySprite(Sprite Left, Sprite Right)
    {
        carBodyRight.GetComponent<SpriteRenderer>().sprite = Right;
    }
    public void setWheelsSprite(Sprite Wheels)
    {
        rearWheel_Right.gameObject.GetComponent<SpriteRenderer>().sprite = Wheels;
        frontWheel_Right.gameObject.GetComponent<SpriteRenderer>().sprite = Wheels;
    }
}
