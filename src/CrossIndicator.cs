/*
 * An empty component whose presence on a collider the player car checks for.
 */
using UnityEngine;

public class CrossIndicator : MonoBehaviour
{
    
}
