/*
 * Hands damage on this collider to its assigned player, running the player's Damage as a
 * coroutine.
 */
using UnityEngine;

public class DamageReporter : MonoBehaviour
{
    [SerializeField] protected PlayerController _player;

    public void Damage(Vector3 hitPoint, Vector3 normal)
    {
        StartCoroutine(_player.Damage(hitPoint, normal));
    }
}
