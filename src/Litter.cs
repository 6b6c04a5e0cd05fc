using UnityEngine;

/// <summary>
/// Marker component; LitterHandler finds and counts litter by this type.
/// </summary>
public class Litter : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
