/*
 * Moves its object along its forward axis at _speed units per second and destroys it on its first
 * collision or once its timer runs out.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {

    [SerializeField]
    protected float _speed = 10f;
    [SerializeField]
    protected float _selfDestructTime = 15f;

    protected void Update()
    {
        transform.position += transform.forward * _speed * Time.deltaTime;
        // The timer is per instance, so with the default of 15 each projectile lasts at most 15
        // seconds.
        _selfDestructTime -= Time.deltaTime;
        if(_selfDestructTime <= 0)
        {
            Destroy(this.gameObject);
        }
    }

    protected void OnCollisionEnter (Collision collision)
    {
        Debug.LogWarning("collision.collider.name: " + collision.collider.name);
        Destroy(this.gameObject);
    }
}
