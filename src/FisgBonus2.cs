/*
 * Swims back and forth along z between limiteR and limiteL, turning its model pesce to face each
 * way. It keeps a base position in pos and places the transform one forward unit ahead of it. When
 * okAttack is set, it turns toward the player and advances with a sideways wobble. Touching the
 * player turns it toward exitPointSinistra and widens its patrol range.
 */
using UnityEngine;

public class FisgBonus2 : MonoBehaviour
{

    private Transform player;
    [SerializeField] private Transform exitPointSinistra;
    /// <summary>
    /// limiteR is the lower z bound and limiteL the upper one; Check flips facingLeft once pos
    /// crosses either.
    /// </summary>
    private float limiteR = -4;
    private float limiteL = 4;
    private bool okAttack = true;

    [SerializeField] private GameObject pesce;

    public float moveSpeed = 2;

    /// <summary>
    /// frecuency multiplies Time.time inside the cosine, and magnitude is the size of the sideways
    /// swing.
    /// </summary>
    [SerializeField] float frecuency = 20;
    [SerializeField] float magnitude = 0.5f;

    private Vector3 pos;
    public float speed;
    private bool facingLeft;

    private bool attacjaBonus2;

    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }


    void Start()
    {
        okAttack = false;
        pos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        

        if (!okAttack)
        {
            
            Check();

            if (facingLeft)
            {
                MoveIz();

            }
            else if (!facingLeft)
            {
                MoveDe();

            }
        }
        else
        {
            
            transform.LookAt(player);
            pesce.transform.LookAt(player);

            transform.position = transform.position;
            // After LookAt, forward points at the player, so pos moves toward the player at
            // moveSpeed.
            pos += transform.forward * Time.deltaTime * moveSpeed;
            
            // With magnitude 0.5 and frecuency 20, the position swings up to 0.5 units along
            // transform.right, about 3.2 times a second.
            transform.position = pos + transform.right * Mathf.Cos(Time.time * frecuency) * magnitude;
            
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
            okAttack = false;

            transform.LookAt(exitPointSinistra);
            pesce.transform.LookAt(exitPointSinistra);

            // This moves the fish for a single frame only, at 4 units per second along its new
            // forward.
            transform.position += transform.forward * 4 * Time.deltaTime;
            // After touching the player, the patrol bounds double from ±4 to ±8.
            limiteR = -8;
            limiteL = 8;


        }
    }

    private void MoveDe()
    {

            pos -= transform.forward * Time.deltaTime * moveSpeed;
            transform.position = pos + transform.forward;
            pesce.transform.rotation = Quaternion.Euler(0,180,0);

       
    }

    private void MoveIz()
    {

            pos += transform.forward * Time.deltaTime * moveSpeed;
            transform.position = pos + transform.forward;
            pesce.transform.rotation = Quaternion.Euler(0, 0, 0);

        
    }

   public void Check()
   {
        // facingLeft starts false, so the fish first patrols with MoveDe.
        if (pos.z < limiteR)
        {
            facingLeft = true;

        }

        if (pos.z > limiteL)
        {
            facingLeft = false;

        }
   }
}
