/*
 * Marks a spot that records, once, that food was requested. Request only flips the flag from false
 * to true, and the scene view draws the spot as a blue 2-unit cube.
 */
using DG.Tweening;
using UnityEngine;
using Ixmerel.Common;

[RequireComponent(typeof(AudioSource))]
public class RequestFoodTrigger : MonoBehaviour
{
    bool requested = false;
    public bool Requested => requested;

    AudioSource newOrderSound;

    // Start is called before the first frame update
    void Start()
    {
        newOrderSound = GetComponent<AudioSource>();
    }

    public void Request()
    {
        if (!requested)
        {
            requested = true;
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawCube(transform.position, new Vector3(2f, 2f, 2f));
    }
}
