/*
 * Patrols back and forth along z between -13 and 15, setting its model's rotation for each
 * direction, and pauses whenever it touches a wall. It keeps its position in pos and writes pos to
 * the transform each frame. A wall trigger zeroes the speed and starts Timer, which restores speed
 * 4 after five seconds. Any other trigger cancels the timer as long as the boss is still moving.
 */
using UnityEngine;

public class BossFish : MonoBehaviour
{
    Rigidbody rb;
    [SerializeField] private float speedBoss = 4f;
    public float time;
    private float timedelata = 5f;
    private bool initTime;


    private Vector3 dir = new Vector3(0, 0, 0);

    private Vector3 pos;
    [SerializeField] private Transform myTransform;

    private bool facingRight;


    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    void Start()
    {
        pos = this.transform.position;
    }
    void Update()
    {

        // The direction flips only once pos is past a limit. Between the limits the boss keeps its
        // current direction, starting with MoveLeft because facingRight is false at first.
        CheckDir();

        if (facingRight)
        {
            MoveRight();
        }
        else if (!facingRight)
        {
            MoveLeft();
        }

        if (initTime)
        {
            Timer();
        }
    }

    private void CheckDir()
    {
        if (pos.z < -13)
        {
            facingRight = true;
            
        }

        if (pos.z > 15)
        {
            facingRight = false;
            
        }

    }

    private void MoveRight()
    {
        pos += transform.forward * Time.deltaTime * speedBoss;
        transform.position = pos;
        myTransform.transform.rotation = Quaternion.Euler(0, 0, -90);
    }

    private void MoveLeft()
    {
        pos -= transform.forward * Time.deltaTime * speedBoss;
        transform.position = pos;
       myTransform.transform.rotation = Quaternion.Euler(-190, 0, -80);
    }
    private void Timer()
    {
        time += Time.deltaTime;
        // Once more than timedelata seconds pass, time goes back to zero and the speed is restored
        // to 4. initTime stays set, so this repeats every five seconds until a non-wall trigger
        // clears it while the boss moves.
        if(time > timedelata)
        {
            time = timedelata;
            if(time == timedelata)
            {
                time = 0;
                speedBoss = 4;
            }
        }
    }

    /// <summary>
    /// Touching a wall stops the boss and starts the pause timer; touching anything else while it
    /// moves cancels the timer.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Wall"))
        {
            initTime = true;
            speedBoss = 0;
        }
        else if (speedBoss > 0)
        {
            initTime = false;
        }
        
    }
}
