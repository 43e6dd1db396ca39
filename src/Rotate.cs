using UnityEngine;

public class Rotate : MonoBehaviour
{
    Vector3 angle;
    // Start is called before the first frame update
    void Start()
    {
        angle = transform.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {

        // 100 degrees per second around y; a 0.02 s frame adds 2 degrees.
        angle.y += Time.deltaTime * 100;
        transform.eulerAngles = angle;
    }
}
