/*
 * Drives a two-wheeled vehicle through WheelJoint2D motors, keeping two mirrored bodies, one
 * facing right and one facing left, with only the one chosen by rightSide active at a time. The UI
 * callbacks only set flags or swap bodies. FixedUpdate reads those flags each physics step and
 * edits cached motor copies of the active body. At the end of every step it writes the active rear
 * motor back to its joint and mirrors it into SpeedSlider. Forward is a negative motor speed on
 * the right body and a positive one on the left, so every speed rule is written twice with
 * opposite signs.
 */
using UnityEngine;
using UnityEngine.UI;

public class WheelJointBikeMovement : MonoBehaviour
{
    /// <summary>
    /// maxFwdSpeed is the lower clamp when braking a negative speed. maxBwdSpeed is both the upper
    /// clamp when braking a positive speed and the size of the top speed gas reaches, negated for
    /// the right body.
    /// </summary>
    public float maxFwdSpeed = -5000f;
    public float maxBwdSpeed = 2000f;
    public float accelerationRate = 1000f;
    public float decelerationRate = -100f;
    /// <summary>
    /// Speed units removed per second while braking. With a 0.02 s physics step, 3000 takes 60 off
    /// per step, so a speed of 2000 stops in 34 steps.
    /// </summary>
    public float brakeSpeed = 3000f;
    private bool rightSide = true;

    private WheelJoint2D[] wheelJointsRight;
    private WheelJoint2D[] wheelJointsLeft;

    public Transform centerOfMassRight;
    public Transform centerOfMassLeft;

    /// <summary>
    /// JointMotor2D is a struct, so these fields are copies. A change reaches a joint only when the
    /// copy is assigned back to that joint's motor property.
    /// </summary>
    private JointMotor2D motorBackRight;
    private JointMotor2D motorBackLeft;
    private JointMotor2D motorFrontRight;
    private JointMotor2D motorFrontLeft;
    private float torqueDir;

    public Rigidbody2D rearWheel_Right;
    public Rigidbody2D rearWheel_Left;
    public Rigidbody2D frontWheel_Right;
    public Rigidbody2D frontWheel_Left;

    public GameObject carBodyRight;
    public GameObject carBodyLeft;

    public GameObject PlayerRight;
    public GameObject PlayerLeft;

    public Slider SpeedSlider;

    private Rigidbody2D rbRight;
    private Rigidbody2D rbLeft;

    private bool gasDown;
    /// <summary>
    /// Held-button flags, set and cleared by the press callbacks and read every physics step.
    /// </summary>
    private bool breaksDown;

    public Camera cam;
    private SmoothFollow2D sf;

    private bool MoveRight;
    private bool MoveLeft;

    /// <summary>
    /// One-shot tilt requests. They are set by pullRight or pullLeft and cleared in FixedUpdate
    /// once the body's rotation z passes a threshold.
    /// </summary>
    private bool pullRightBool;
    private bool pullLeftBool;
    public float LeftSide_RightPull = 30f;
    public float LeftSide_LeftPull = -20f;
    public float RightSide_RightPull = 30f;
    public float RightSide_LeftPull = -20f;
    private float rotateSpeed = 2f;

    private bool isGrounded;

    /// <summary>
    /// stopGasTimer means gas was pressed and coasting has not yet brought the rear motor to zero.
    /// GasTimer holds the last physics time gas was held.
    /// </summary>
    private bool stopGasTimer;
    private float GasTimer;
    private float delay = 0.5f;
    /// <summary>
    /// Time of the last ground raycast. The check runs at most once per delay seconds, and
    /// isGrounded keeps its last result between checks.
    /// </summary>
    private float Timer;
    // Use this for initialization
    void Start()
    {
        // cam must carry a SmoothFollow2D; its width and target are driven below and in
        // rotateChange.
        sf = cam.GetComponent<SmoothFollow2D>();

        rbRight = carBodyRight.GetComponent<Rigidbody2D>();
        rbLeft = carBodyLeft.GetComponent<Rigidbody2D>();

        wheelJointsRight = carBodyRight.GetComponents<WheelJoint2D>();
        wheelJointsLeft = carBodyLeft.GetComponents<WheelJoint2D>();

        // Rear and front joints are picked by component order, which differs between the two
        // bodies: index 0 is rear on the right body and index 1 is rear on the left.
        motorBackRight = wheelJointsRight[0].motor;
        motorFrontRight = wheelJointsRight[1].motor;

        motorBackLeft = wheelJointsLeft[1].motor;
        motorFrontLeft = wheelJointsLeft[0].motor;

        torqueDir = 0;

        // Play starts on the right body, so only the right player is shown.
        PlayerLeft.SetActive(false);

        Timer = Time.time;

        SpeedSlider.value = 0;
    }

    private void FixedUpdate()
    {
        if (torqueDir != 0)
        {
            if (rightSide)
                 rbRight.AddTorque (9.424778f * torqueDir, ForceMode2D.Force);
            else
                 rbLeft.AddTorque (9.424778f * torqueDir, ForceMode2D.Force);
        }
        else
        {
            if (rightSide)
                rbRight.AddTorque(0.0f);
            else
                rbLeft.AddTorque(0.0f);
        }
        // Throttled ground check. Between checks, isGrounded keeps its last value.
        if (Time.time > Timer + delay)
        {
            Timer = Time.time;
            Ray2D ray;
            if (rightSide)
                ray = new Ray2D(rearWheel_Right.position, Vector2.down);
            else
                ray = new Ray2D(rearWheel_Left.position, Vector2.down);            
            // Collects every collider within 3 units below the active rear wheel. The vehicle's
            // own parts and DrawingArea are filtered out by name, so only other objects count as
            // ground.
            RaycastHit2D[] hitResult = Physics2D.RaycastAll(ray.origin, ray.direction, 3);
            string hitNames = string.Empty;
            foreach (var item in hitResult)
            {
                if (item.transform.name != "backWheel_Right" && item.transform.name!= "backWheel_Left" && item.transform.name!="DrawingArea" && item.transform.name != "CarBody_Right" && item.transform.name != "CarBody_Left")
                {
                    hitNames += item.transform.name;
                }
            }
            // Any hit that survives the filter makes hitNames non-empty, which means grounded.
            if (hitNames == string.Empty)
            {
                isGrounded = false;
            }
            else
            {
                isGrounded = true;
            }
        }

        // While airborne, the rear motor eases toward zero by 20 per step and stops once it is
        // within 50. For example, -2000 reaches -40 after 98 steps.
        if (!isGrounded)
        {
            if (rightSide)
            {
                if (motorBackRight.motorSpeed < -50)
                {
                    motorBackRight.motorSpeed += 20;
                }
            }
            else
            {
                if (motorBackLeft.motorSpeed > 50)
                {
                    motorBackLeft.motorSpeed -= 20;
                }
            }
        }

        // Each step adds about pull × rotateSpeed × deltaTime to the rotation's z, for example 30
        // × 2 × 0.02 = 1.2, before rebuilding the quaternion with w of 1. The request ends once
        // the z read back from the transform passes the threshold.
        if(pullRightBool)
        {
            if (rightSide)
            {
                carBodyRight.transform.rotation = new Quaternion(carBodyRight.transform.rotation.x, carBodyRight.transform.rotation.y, Mathf.Lerp(carBodyRight.transform.rotation.z, carBodyRight.transform.rotation.z + RightSide_RightPull, rotateSpeed * Time.deltaTime), 1);
                if (carBodyRight.transform.rotation.z > 0.13f)
                {
                    pullRightBool = false;
                }
            }
            else
            {
                carBodyLeft.transform.rotation = new Quaternion(0, 0, Mathf.Lerp(carBodyLeft.transform.rotation.z, carBodyLeft.transform.rotation.z + LeftSide_RightPull, rotateSpeed * Time.deltaTime), 1);
                if (carBodyLeft.transform.rotation.z > -0.15f)
                {
                    pullRightBool = false;
                }
            }
            
        }
        if (pullLeftBool)
        {
            if (rightSide)
            {
                carBodyRight.transform.rotation = new Quaternion(carBodyRight.transform.rotation.x, carBodyRight.transform.rotation.y, Mathf.Lerp(carBodyRight.transform.rotation.z, carBodyRight.transform.rotation.z + RightSide_LeftPull, rotateSpeed * Time.deltaTime), 1);
                if (carBodyRight.transform.rotation.z > -0.25f)
                {
                    pullLeftBool = false;
                }
            }
            else
            {
                carBodyLeft.transform.rotation = new Quaternion(carBodyLeft.transform.rotation.x, 0, Mathf.Lerp(carBodyLeft.transform.rotation.z, carBodyLeft.transform.rotation.z + LeftSide_LeftPull, rotateSpeed * Time.deltaTime), 1);
                if (carBodyLeft.transform.rotation.z > -0.7f)
                {
                    pullLeftBool = false;
                }
            }
            
        }

        // Coasting starts 2 s after gas was last held. The rear speed then moves 20 per step
        // toward zero, and the coasting flag clears when the speed reaches zero.
        if (GasTimer + 2 < Time.time && stopGasTimer)
        {
            
                if (rightSide)
                {
                    if (motorBackRight.motorSpeed < 0)
                    {
                        motorBackRight.motorSpeed += 20;
                    }
                    else
                        stopGasTimer = false;
             }
                else
                {
                if (motorBackLeft.motorSpeed > 0)
                {
                    motorBackLeft.motorSpeed -= 20;
                }
                else
                    stopGasTimer = false;
                }
        }   
        // Holding gas refreshes GasTimer every step, so coasting cannot start until the button is
        // released.
        if (gasDown && rightSide)
        {
            GasTimer = Time.time;
            stopGasTimer = true;
            // maxBwdSpeed * -1 gives -2000, so the right rear speed falls 20 per step to that
            // floor; starting from 0 it takes 100 steps.
            if (motorBackRight.motorSpeed > maxBwdSpeed *-1)
            {
                motorBackRight.motorSpeed -= 20;
            }
        }
        else if(gasDown && !rightSide)
        {
            GasTimer = Time.time;
            stopGasTimer = true;
            if (motorBackLeft.motorSpeed < maxBwdSpeed)
            {
                motorBackLeft.motorSpeed += 20;
            }
        }

        // Braking moves the rear and front motor copies toward zero. The clamp bound of 0 keeps
        // the speed from crossing into the opposite direction.
        if (breaksDown)
        {
            if (rightSide)
            {
                if (motorBackRight.motorSpeed > 0)
                {
                    motorBackRight.motorSpeed = Mathf.Clamp(motorBackRight.motorSpeed - brakeSpeed * Time.deltaTime, 0, maxBwdSpeed);
                    motorFrontRight.motorSpeed = Mathf.Clamp(motorFrontRight.motorSpeed - brakeSpeed * Time.deltaTime, 0, maxBwdSpeed);
                }
                else if (motorBackRight.motorSpeed < 0)
                {
                    motorBackRight.motorSpeed = Mathf.Clamp(motorBackRight.motorSpeed + brakeSpeed * Time.deltaTime, maxFwdSpeed, 0);
                    motorFrontRight.motorSpeed = Mathf.Clamp(motorFrontRight.motorSpeed + brakeSpeed * Time.deltaTime, maxFwdSpeed, 0);
                }
            }
            else
            {
                if (motorBackLeft.motorSpeed > 0)
                {
                    motorBackLeft.motorSpeed = Mathf.Clamp(motorBackLeft.motorSpeed - brakeSpeed * Time.deltaTime, 0, maxBwdSpeed);
                    motorFrontLeft.motorSpeed = Mathf.Clamp(motorFrontLeft.motorSpeed - brakeSpeed * Time.deltaTime, 0, maxBwdSpeed);
                }
                else if (motorBackLeft.motorSpeed < 0)
                {
                    motorBackLeft.motorSpeed = Mathf.Clamp(motorBackLeft.motorSpeed + brakeSpeed * Time.deltaTime, maxFwdSpeed, 0);
                    motorFrontLeft.motorSpeed = Mathf.Clamp(motorFrontLeft.motorSpeed + brakeSpeed * Time.deltaTime, maxFwdSpeed, 0);
                }
            }
        }

        // Camera width eases halfway to its target each step. It stops when the two match to two
        // decimals, so going from 0.8 to 0.2 takes 7 lerps (0.5, 0.35, … 0.2047) and the flag
        // clears on the step after.
        float FirstViewRate = 0.2f;
        float SecondViewRate = 0.8f;
        if (MoveRight)
        {
            if(System.Math.Round(sf.width,2) == System.Math.Round(FirstViewRate, 2))
            {
                MoveRight = false;
            }
            else
            sf.width = Mathf.Lerp(sf.width, FirstViewRate, 0.5f);
        }
        if (MoveLeft)
        {
            if (System.Math.Round(sf.width, 2) == System.Math.Round(SecondViewRate, 2))
            {
                MoveLeft = false;
            }
            else
                sf.width = Mathf.Lerp(sf.width, SecondViewRate, 0.5f);
        }
        // Writes the edited rear motor copy back so the joint uses it, and shows forward speed as
        // a positive slider value on both sides.
        if (rightSide)
        {
            wheelJointsRight[0].motor = motorBackRight;
            SpeedSlider.value = motorBackRight.motorSpeed * -1;
        }
        else
        {
            wheelJointsLeft[1].motor = motorBackLeft;
            SpeedSlider.value = motorBackLeft.motorSpeed;
        }
    }

    /// <summary>
    /// Swaps the active body. The inactive body and its wheels are moved onto the current one, its
    /// rear motor is zeroed and written back, its z rotation is reset, and the camera is
    /// retargeted.
    /// </summary>
    public void rotateChange()
    {
        if(rightSide)
        {
            sf.target = carBodyLeft.transform;
            PlayerRight.SetActive(false);
            PlayerLeft.SetActive(true);

            // Copying positions before activation lets the swapped-in body appear exactly where
            // the other one was.
            carBodyLeft.transform.position = carBodyRight.transform.position;
            rearWheel_Left.transform.position = rearWheel_Right.transform.position;
            frontWheel_Left.transform.position = frontWheel_Right.transform.position;

            motorBackLeft.motorSpeed = 0f;
            var QuaternionLeft = carBodyLeft.transform.rotation;
            carBodyLeft.transform.rotation = new Quaternion(QuaternionLeft.x, QuaternionLeft.y, 0,1);
            wheelJointsLeft[1].motor = motorBackLeft;
            // Only one camera shift flag is set, so a swap made mid-animation cancels the previous
            // shift.
            MoveLeft = true;
            MoveRight = false;
            rightSide = false;

        }
        else
        {
            sf.target = carBodyRight.transform;
            PlayerRight.SetActive(true);
            PlayerLeft.SetActive(false);

            carBodyRight.transform.position = carBodyLeft.transform.position;
            rearWheel_Right.transform.position = rearWheel_Left.transform.position;
            frontWheel_Right.transform.position = frontWheel_Left.transform.position;

            motorBackRight.motorSpeed = 0f;
            var QuaternionRight = carBodyRight.transform.rotation;
            carBodyRight.transform.rotation = new Quaternion(QuaternionRight.x, QuaternionRight.y, 0,1);
            wheelJointsRight[0].motor = motorBackRight;
            MoveRight = true;
            MoveLeft = false;
            rightSide = true;
        }
        
            
    }
    /// <summary>
    /// UI callback. It only queues a tilt, which FixedUpdate applies gradually.
    /// </summary>
    public void pullRight()
    {
        pullRightBool = true;
    }

    public void pullLeft()
    {
        pullLeftBool = true;
    }

    /// <summary>
    /// Gas and brake callbacks are expected in down/up pairs. The flag stays set until the matching
    /// release call.
    /// </summary>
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

    /// <summary>
    /// Both bodies need a SpriteRenderer. Left goes to the left-facing body and Right to the
    /// right-facing one.
    /// </summary>
    public void setBodySprite(Sprite Left, Sprite Right)
    {
        carBodyRight.GetComponent<SpriteRenderer>().sprite = Right;
        carBodyLeft.GetComponent<SpriteRenderer>().sprite = Left;
    }

    /// <summary>
    /// All four wheels share one sprite, so the look stays the same when rotateChange swaps bodies.
    /// </summary>
    public void setWheelsSprite(Sprite Wheels)
    {
        rearWheel_Left.gameObject.GetComponent<SpriteRenderer>().sprite = Wheels;
        rearWheel_Right.gameObject.GetComponent<SpriteRenderer>().sprite = Wheels;
        frontWheel_Left.gameObject.GetComponent<SpriteRenderer>().sprite = Wheels;
        frontWheel_Right.gameObject.GetComponent<SpriteRenderer>().sprite = Wheels;
    }
}
