/*
 * Handles the janitor's two actions. Pressing E sweeps litter within detectionRadius.
 * PrepareShoot, called from Janitor_Movement's trigger, freezes movement, switches to the close-up
 * camera, slows time to 0.75, slows the kid and turns to face it. Shoot plays the shot clip and
 * kills that kid, and a second ChangeCam call restores the camera, movement and time.
 */
using UnityEngine;

public class Janitor_Shooting : MonoBehaviour
{
    public LayerMask litterLayers;
    public float detectionRadius = 1f;
    Collider[] litters;

    //components
    public Animator             anim;
    public Transform            shootPoint;
    public GameObject           bulletPrefab;
    public Janitor_Movement     janMove;
    Kid_Patrol                  currentKid;

    AudioSource                 audioSource;
    public AudioClip            shotClip;

    void Start()
    {
        litters = new Collider[10];
        // Registers itself so Janitor_Movement's trigger handler can reach it.
        janMove.shooter = this;
        TryGetComponent(out audioSource);
    }

    void Update()
    {
        if (Input.GetKeyDown("e")) Clean();
    }

    void Clean()
    {
        if (!janMove.canMove) return;
        if(Physics.OverlapSphereNonAlloc(transform.position, detectionRadius, litters, litterLayers) > 0)
        {
            // The buffer holds up to 10 hits; empty slots fail the check, and each valid hit plays
            // a sweep and is cleaned.
            foreach(Collider litter in litters)
            {
                if (litter)
                {
                    anim.SetTrigger("Sweep");
                    KidsHandler.instance.CleanDirt(litter.gameObject);
                    
                }
            }
        }
    }

    public void StopMove()
    {
        janMove.canMove = !janMove.canMove;
    }

    public void ChangeCam()
    {
        KidsHandler.instance.CloseUpCam();
        // StopMoving toggles, and a false result means movement was just frozen.
        if (!janMove.StopMoving()) Time.timeScale = 0.75f;
        else Time.timeScale = 1f;
    }

    public void PrepareShoot(Transform kid)
    {
        if (!janMove.canMove) return;
        ChangeCam();
        anim.SetTrigger("Shoot");
        currentKid = kid.gameObject.GetComponent<Kid_Patrol>();
        currentKid.agent.speed = 0.3f;

        var dir = (kid.position - transform.position);
        transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
    }

    public void Shoot()
    {
        audioSource.PlayOneShot(shotClip);
        currentKid.Die();
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, detectionRadius);
    }
}
