/*
 * Drives one car from keyboard axes once the race countdown has finished. Each frame Update reads
 * the linked Driver's countdown text to unlock control, then turns the chosen input axes into
 * motor torque on all four wheel colliders and steering on the front pair. It also caps forward
 * and backward speed and turns the visible front wheel models to match the steering. Hitting an
 * object tagged "Wall" plays a sound.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
    public WheelCollider leftFrontCollider;
    public WheelCollider leftRearCollider;
    public WheelCollider rightFrontCollider;
    public WheelCollider rightRearCollider;

    public GameObject leftFrontWheel;
    public GameObject rightFrontWheel;

    public Driver driver;

    public AudioSource collisionSound;

    /// <summary>
    /// With the axis in the range -1 to 1, torque runs from -15000 to 15000, so half throttle (0.5)
    /// gives 7500 on each wheel.
    /// </summary>
    private float torqueFactor = 15000.0f;
    private float steerAngleFactor = 30.0f;
    private float maxSpeed = 5f;

    /// <summary>
    /// Set only by Update and never cleared, so control stays on after the countdown text is
    /// emptied again.
    /// </summary>
    private bool gameStarted;

    private void Start()
    {

    }

    private void Update()
    {
        // The Driver shows "Los!" for about one second, so this check has to see it in that window
        // to start the car.
        if(driver.countdownInfo.text == "Los!")
        {
            gameStarted = true;
        }

        if(gameStarted)
        {
            float torque;
            // The object's name picks the input axes, so only an object named exactly "OrangeCar"
            // uses the second player's controls.
            if(gameObject.name == "OrangeCar")
            {
                //Acceleration from Player2
                torque = torqueFactor * Input.GetAxis("Fire1");
            } else
            {
                //Acceleration from Player1
                torque = torqueFactor * Input.GetAxis("Vertical");
            }
            Vector3 velocity = GetComponent<Rigidbody>().velocity;
            // Only the world-space z part of the velocity is clamped to ±5; x and y pass through
            // unchanged.
            if (velocity.z >= maxSpeed)
            {
                velocity = new Vector3(velocity.x, velocity.y, maxSpeed);
            }
            else if (velocity.z <= -maxSpeed)
            {
                velocity = new Vector3(velocity.x, velocity.y, -maxSpeed);
            }
            GetComponent<Rigidbody>().velocity = velocity;

            leftFrontCollider.motorTorque = torque;
            leftRearCollider.motorTorque = torque;
            rightFrontCollider.motorTorque = torque;
            rightRearCollider.motorTorque = torque;

            float steerAngle;
            if (gameObject.name == "OrangeCar")
            {
                //Steering player2
                steerAngle = steerAngleFactor * Input.GetAxis("Fire2");
            }
            else
            {
                //Steering player1
                steerAngle = steerAngleFactor * Input.GetAxis("Horizontal");
            }
            
            // Only the front wheels steer: an axis value of -1 gives -30 degrees.
            leftFrontCollider.steerAngle = steerAngle;
            rightFrontCollider.steerAngle = steerAngle;

            // Copies the collider's steer angle into the wheel model's y rotation and keeps its x
            // and z as they are.
            leftFrontWheel.transform.localEulerAngles = new Vector3(leftFrontWheel.transform.localEulerAngles.x, leftFrontCollider.steerAngle, leftFrontWheel.transform.localEulerAngles.z);
            rightFrontWheel.transform.localEulerAngles = new Vector3(rightFrontWheel.transform.localEulerAngles.x, rightFrontCollider.steerAngle, rightFrontWheel.transform.localEulerAngles.z);
        }
    }

    private void OnCollisionEnter (Collision collision)
    {
        if (collision.gameObject.tag == "Wall") {
            collisionSound.Play();
        }
    }
}
