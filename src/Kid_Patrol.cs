/*
 * Runs each kid's loop. While makingDecision is set, Update starts FindHidingSpot, which waits 2
 * s, walks the agent to a new spot and drops dirt on the way. It then stays hidden for about
 * hidingDuration, laughs, frees the spot and sets the flag again. Die stops all of this for good.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Kid_Patrol : MonoBehaviour
{
    enum AgentState { hidden, walking, makingDirt }
    AgentState agentState;
    bool makingDecision;

    [Header("Movement")]
    public float speed =2;
    public float dirtDelay = 5f;
    
    [Header("Components")]
    public NavMeshAgent agent;
    public Animator anim;
    AudioSource audioSource;

    [Header("Hiding")]
    HidingSpot hidingSpot;
    public float hidingDuration;
    bool madeDirtRecently;
    bool hiding;
    bool dead;
    public GameObject     deathEffect;

    void Awake()
    {
        TryGetComponent(out audioSource);
        TryGetComponent(out agent);
        agent.speed = speed;
        makingDecision = true;
        madeDirtRecently = false;
        hiding = false;
        dead = false;
    }
    
    IEnumerator FindHidingSpot()
    { 
        // Cleared at once so later Updates do not start overlapping copies of this coroutine.
        makingDecision = false;
        yield return new WaitForSeconds(2f);
        HidingSpot newHidingSpot = KidsHandler.instance.newHidingSpot();
        // Up to 50 extra draws to avoid going back to the current spot; after that, the same spot
        // may be kept.
        for (int i = 0; hidingSpot == newHidingSpot && i < 50; i++)
        {
            newHidingSpot = KidsHandler.instance.newHidingSpot();
        }
        hidingSpot = newHidingSpot;
        hidingSpot.Hide(agent);
        anim.SetBool("Hide", false);
        anim.SetBool("Walk", true);

        StartCoroutine(Litter());
        yield return new WaitUntil(() => { return Vector3.Distance(agent.destination, transform.position) < 1.6f; });

        anim.SetBool("Walk", false);
        // For hidingDuration 3 this waits between 2 and 4 seconds.
        float hidingWait = Random.Range(hidingDuration - 1f, hidingDuration + 1f);
        yield return new WaitForSeconds(hidingWait);

        anim.SetBool("Hide", true);

        audioSource.PlayOneShot(KidsHandler.instance.randomLaugh());

        hidingSpot.StopHiding();
        makingDecision = true;
    }

    IEnumerator Litter()
    {
        // Drops dirt before arrival: 12 units at speed 2 is 6 s, which is at least dirtDelay 5 +
        // 0.5, so it waits 4.5 s; 6 units gives 3 s, so it waits 2.5 s.
        float time = TimeUntilReach() >= dirtDelay + 0.5f ? dirtDelay - 0.5f : TimeUntilReach() - 0.5f;
        yield return new WaitForSeconds(time);
        audioSource.PlayOneShot(KidsHandler.instance.randomTaunt());
        KidsHandler.instance.MakeNewDirt(transform.position);
        
    }

    float TimeUntilReach()
    {
        return agent.remainingDistance / speed;
    }
    void Update()
    {
        if (dead) return;
        if (makingDecision)
        {
            StartCoroutine(FindHidingSpot());
            switch (agentState)
            {
                //hide
                case AgentState.hidden: break;
                //walk around
                case AgentState.walking: break;
                //drop dirt
                case AgentState.makingDirt: break;
            }
            
        }
    }

    public void Die()
    {
        // Ends the hiding and litter coroutines, so no dirt or laugh follows death.
        StopAllCoroutines();
        audioSource.PlayOneShot(KidsHandler.instance.kidDeathSound);
        agent.isStopped = true;
        dead = true;
        anim.SetTrigger("Die");

        Instantiate(deathEffect, transform.position, Quaternion.identity);

        // With its colliders off, the janitor's trigger cannot find this kid again.
        foreach (Collider col in GetComponents<Collider>()) col.enabled = false;
    }
}
