/*
 * On collision, finds a DamageReporter on the struck collider and, if it is enabled, passes it the
 * point and normal of the first contact with that collider.
 */
using UnityEngine;

public class DamageInflicter : MonoBehaviour
{
    protected DamageReporter _dr;
    protected void Awake()
    {
        _dr = null;
    }

    protected void OnCollisionEnter(Collision collision)
    {
        _dr = collision.collider.GetComponent<DamageReporter>();

        if (_dr != null && _dr.enabled == true)
        {
            Vector3 hitPoint = Vector3.zero;
            Vector3 normal = Vector3.zero;

            for(int i = 0; i < collision.contacts.Length; i++)
            {
                if(collision.contacts[i].otherCollider == collision.collider)
                {
                    hitPoint = collision.contacts[i].point;
                    normal = collision.contacts[i].normal;
                    // Setting i to Length ends the loop at the first match; with no match, zero
                    // vectors are passed on.
                    i = collision.contacts.Length;
                }
            }
            _dr.Damage(hitPoint, normal);
        }
    }
}
