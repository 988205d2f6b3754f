/*
 * Launches this rigidbody at a target transform when Space is pressed and puts it back at its
 * start when R is pressed. When it hits a collider that has a DamageReporter and is not on the
 * Ground layer, it passes that reporter the contact point and normal.
 */
using UnityEngine;

public class EnemyHitPlayerTest : MonoBehaviour {

    protected Rigidbody _rb;
    protected Vector3 _origPosition;
    [SerializeField]
    protected Transform _player;
    [SerializeField]
    protected float _velocityMultiplier = 3000f;
    
    protected void Awake()
    {
        _rb = GetComponent<Rigidbody>();
        // Captured once in Awake, so R always returns the body to where it was at scene start.
        _origPosition = transform.position;
    }

    protected void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            // The velocity is set once and scaled by the frame time, so at 60 frames per second
            // 3000 * 0.0167 gives about 50 units per second.
            _rb.velocity = (_player.position - transform.position).normalized * _velocityMultiplier * Time.deltaTime;
        }

        if(Input.GetKeyDown(KeyCode.R))
        {
            _rb.velocity = Vector3.zero;
            _rb.angularVelocity = Vector3.zero;
            transform.position = _origPosition;
        }
    }

    protected void OnCollisionEnter(Collision collision)
    {
        if(collision.collider.gameObject.layer != LayerMask.NameToLayer("Ground"))
        {
            DamageReporter dr = collision.collider.GetComponent<DamageReporter>();
            if (dr != null)
            {
                // If no contact belongs to the hit collider, Damage receives zero vectors.
                Vector3 hitPoint = Vector3.zero;
                Vector3 normal = Vector3.zero;
                for (int i = 0; i < collision.contacts.Length; i++)
                {
                    if (collision.contacts[i].otherCollider == collision.collider)
                    {
                        hitPoint = collision.contacts[i].point;
                        normal = collision.contacts[i].normal;
                        // Pushing i to the end stops the loop, so the first matching contact wins.
                        i = collision.contacts.Length;
                    }
                }
                dr.Damage(hitPoint, normal);
            }
        }
    }
}
