/*
 * Base hiding spot whose Hide only reports whether it is free; StopHiding does nothing.
 */
using UnityEngine;
using UnityEngine.AI;

public class HidingSpot : MonoBehaviour
{
    public bool occupied;

    public virtual bool Hide(NavMeshAgent kid)
    {
        return !occupied;
    }

    public virtual void StopHiding()
    {

    }
}
