/*
 * On Awake, destroys the IOSXR and IOSOther objects and activates the Android object, on whatever
 * platform is running.
 */
using UnityEngine;

public class ContextSelector : MonoBehaviour
{
    public GameObject IOSXR;
    public GameObject IOSOther;
    public GameObject Android;

    private void Awake()
    {
        Destroy(IOSXR);
        Destroy(IOSOther);
        Android.SetActive(true);
    }
}
