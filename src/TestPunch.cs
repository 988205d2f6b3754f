/*
 * Logs the name of each collider that collides with this object.
 */
using UnityEngine;

public class TestPunch : MonoBehaviour {

    protected void OnCollisionEnter(Collision collision)
    {
        Debug.LogWarning("DING$(@$^&(#$(#$^& --- " + collision.collider.name);
    }
}
