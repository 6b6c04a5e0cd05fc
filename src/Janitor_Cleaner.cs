/*
 * Component with empty Start and Update, so it adds no behaviour of its own.
 */
using UnityEngine;

public class Janitor_Cleaner : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
