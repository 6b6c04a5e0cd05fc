/*
 * Scene-wide service reached through the static instance, which is set in Start. It hands out
 * hiding spots, spawns dirt and registers it with LitterHandler, forwards cleaning, toggles the
 * close-up camera and picks random clips.
 */
using UnityEngine;

public class KidsHandler : MonoBehaviour
{
    public static KidsHandler   instance;
    LitterHandler               litterHandler;
    public GameObject           closeUpCam;

    [Header("Hiding")]
    public HidingSpot[]         hidingSpots;

    [Header("Dirt")]
    const float                 dirtSpotOffsetY = 0.02f;
    public LayerMask            whatIsGround;
    public GameObject[]         dirtTypes;

    public AudioClip[]          laughterTracks;
    public AudioClip            kidDeathSound;
    public AudioClip[]          tauntSound;

    void Start()
    {
        instance = this;
        litterHandler = FindObjectOfType<LitterHandler>();
        // Replaces any inspector list with every HidingSpot in the scene, Desk included.
        hidingSpots = FindObjectsOfType<HidingSpot>();
    }

    public HidingSpot newHidingSpot()
    {
        int rnd = 0;
        int i=0;
        // Tries up to 50 random picks for a free spot; if none is found, the last pick is returned
        // even though it is occupied. An empty array makes the index fail.
        do
        {
            i++;
            rnd = Random.Range(0, hidingSpots.Length);
        } while(hidingSpots[rnd].occupied && i<50);
        
        return hidingSpots[rnd];
    }

    public void MakeNewDirt(Vector3 spot)
    {
        RaycastHit hit;
        Physics.Raycast(spot, -Vector3.up, out hit, 2f, whatIsGround);
        // Places the dirt 0.02 above the point hit by a 2-unit downward ray on whatIsGround.
        Vector3 newPos = hit.point + new Vector3(0f,dirtSpotOffsetY,0f);

        int rnd = Random.Range(0, dirtTypes.Length);
        Litter newLitter = Instantiate(dirtTypes[rnd], newPos, Quaternion.identity).GetComponent<Litter>();
        litterHandler.AddLitter(newLitter);
    }

    public void CleanDirt(GameObject dirt)
    {
        Litter litter = dirt.GetComponent<Litter>();
        litterHandler.CleanLitter(litter);
    }

    public void CloseUpCam()
    {
        closeUpCam.SetActive(!closeUpCam.activeSelf);
    }

    public AudioClip randomLaugh()
    {
        int rnd = Random.Range(0, laughterTracks.Length);
        return laughterTracks[rnd];
    }

    public AudioClip randomTaunt()
    {
        // Falls back to a laugh clip when no taunts are set.
        if (tauntSound == null || tauntSound.Length == 0) return randomLaugh();
        int rnd = Random.Range(0, tauntSound.Length);
        return tauntSound[rnd];
    }
}
