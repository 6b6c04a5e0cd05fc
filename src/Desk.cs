/*
 * Hiding spot that, when free, sends the kid's NavMeshAgent to hidePos and stays taken until
 * StopHiding frees it.
 */
using UnityEngine;
using UnityEngine.AI;
public class Desk : HidingSpot
{
    public Transform hidePos;

    void Start()
    {
        if (!hidePos) hidePos = transform;
    }

    public override bool Hide(NavMeshAgent kid)
    {
        if (occupied) return false;

        kid.destination = hidePos.position;
        occupied = true;
        return true;
    }

    public override void StopHiding()
    {
        occupied = false;
    }
}
