/*
 * Moves the janitor while canMove is set. Input axes give a walk or run speed (run while left
 * shift is held), gravity pulls it down when airborne, and the move is turned by rotationOffset
 * before going through the CharacterController. The GFX child then eases toward the heading.
 * Touching a Kid-tagged trigger hands that kid to Janitor_Shooting, whose camera switch toggles
 * canMove through StopMoving.
 */
using UnityEngine;

public class Janitor_Movement : MonoBehaviour
{
    [Header("Physics")]
    public float walkSpeed = 7f;
    public float runSpeed = 11.5f;
    public float gravityForce = 2f;
    public float rotationSpeed = 10f;
    public float rotationOffset;
    float currentAngle;

    Vector3 velocity;
    float currentSpeed
    {
        get
        {
            if (Input.GetKey("left shift")) return runSpeed;
            else return walkSpeed;
        }
    }

    [Header("Components")]
    public CharacterController      controller;
    public Animator                 anim;
    public Transform                GFX;

    public bool                     canMove;
    public Janitor_Shooting         shooter;

    void Start()    
    {
        controller = GetComponent<CharacterController>();
        canMove = true;
    }

    void Move()
    {
        float z = Input.GetAxis("Vertical");
        float x = Input.GetAxis("Horizontal");
        velocity = new Vector3(x, 0f, z) * currentSpeed;
        // Animation speed uses horizontal input only, because it is read before gravity and the
        // offset rotation are applied.
        anim.SetFloat("velocity", velocity.magnitude);

        Gravity();

        velocity = Quaternion.Euler(0, rotationOffset, 0) * velocity;
        controller.Move(velocity * Time.deltaTime);
        float targetAngle = Mathf.Atan2(velocity.x, velocity.z) * Mathf.Rad2Deg;
        currentAngle = Mathf.LerpAngle(currentAngle, targetAngle, Time.deltaTime * 6f);
        // Facing changes only with input, so the janitor keeps its last heading when idle.
        if(z != 0 || x != 0) GFX.eulerAngles = new Vector3(0, currentAngle, 0);
    }

    void Gravity()
    {
        if (!controller.isGrounded) velocity.y -= gravityForce;
    }

    public bool StopMoving()
    {
        canMove = !canMove;
        return canMove;
    }

    private void OnTriggerEnter(Collider collision)
    {
        if(canMove && collision.gameObject.CompareTag("Kid"))
        {
            Debug.Log("Kid found");
            shooter.PrepareShoot(collision.transform);
        }
    }

    void Update()
    {
        if (canMove) Move();
    }
}
