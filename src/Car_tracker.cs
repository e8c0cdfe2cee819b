/*
 * Each physics step, the Horizontal axis turns the car and the Vertical axis becomes acceleration
 * along its heading, slowed by quadratic drag and written to the Rigidbody velocity.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Car_tracker : MonoBehaviour
{
    public float speed;
    public float accel;
    public float accelX;
    public float accelZ;
    public float speedX;
    public float speedZ;
    public float angle;
    public float angleV;
    Rigidbody rb;
    public float alfa = 0.005f;
    public float beta = 0.5f;
   
    

    void Start () 
    {

        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate () 
    {
        float horizontal = CrossPlatformInputManager.GetAxis("Horizontal");

        transform.Rotate(0,horizontal,0);

        accel = alfa * CrossPlatformInputManager.GetAxis("Vertical");

        // Converts yaw from degrees to radians with 3.14 as pi; because the sine is negated, yaw 0
        // with forward input accelerates toward negative X.
        float cosY = Mathf.Cos(transform.rotation.eulerAngles.y * 3.14f / 180);
        float sinY = -Mathf.Sin(transform.rotation.eulerAngles.y * 3.14f / 180);

        accelX = -accel * cosY;
        accelZ = -accel * sinY;

         // Drag is applied against the sign of the speed; for example, speedX 1 with beta 0.5 and
         // no input drops to 0.5.
         if(speedX >= 0)
         {
             speedX += accelX - beta * speedX * speedX; //вычилить сопротивление воздуха
         }
         else{
             speedX += accelX + beta * speedX * speedX;
         }
         if(speedZ >= 0)
         {
             speedZ += accelZ - beta  * speedZ * speedZ; //вычилить сопротивление воздуха
         }
         else{
             speedZ += accelZ + beta * speedZ * speedZ;
         }
        // Vertical velocity is set to zero every step.
        rb.velocity = new Vector3(speedX, 0, speedZ);
        speed = Mathf.Sqrt(speedX * speedX + speedZ * speedZ);
    }
}
