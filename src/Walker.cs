using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Walker : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public bool WalkTo(Transform walkToCarPoint)
    {
        // Divides 0.034 by the distance so each call moves 0.034 units; Lerp clamps t at 1,
        // snapping onto the point once closer.
        transform.position = Vector3.Lerp(transform.position, walkToCarPoint.position,
            0.034f / Vector3.Distance(transform.position, walkToCarPoint.position));
        
        // Returns true once within 0.01 units.
        if (Vector3.Distance(transform.position, walkToCarPoint.position) < 0.01f)
        {
            return true;
        }

        return false;
    }
}
