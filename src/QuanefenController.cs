/*
 * Adds a laser-eye projectile to PlayerController's state logic. FireLaserEyes marks the arm as
 * extended; the next StateLogic pass fires one projectile if a launch has been latched from
 * _canLaunchProjectile and at least _laserEyeFireDelay seconds have passed since the last shot.
 */
using UnityEngine;

public class QuanefenController : PlayerController
{
    [SerializeField] protected GameObject _laserEyesParticle;
    [SerializeField] protected Transform _laserEyesSpawnPoint;
    [SerializeField] protected float _laserEyeFireDelay = 0.2f;

    protected bool _projectileReady;
    protected float _timeSinceLastLaserEye;

    protected bool _armFullyExtended;
    protected override void Awake()
    {
        base.Awake();

        _projectileReady = false;
        _timeSinceLastLaserEye = 0f;
        _armFullyExtended = false;
    }

    protected override void StateLogic()
    {
        _timeSinceLastLaserEye += Time.deltaTime;

        if(!_projectileReady)
        {
            // Latched: once true it stays true until a shot is fired, even if _canLaunchProjectile
            // turns false.
            _projectileReady = _canLaunchProjectile;
        }

        base.StateLogic();
        
        if(_armFullyExtended && _projectileReady && _timeSinceLastLaserEye >= _laserEyeFireDelay)
        {
            Transform projectile = Instantiate(_laserEyesParticle).transform;
            projectile.position = _laserEyesSpawnPoint.position;
            // Flies along the object's forward axis, reversed when facing left.
            projectile.forward = _facingRight ? transform.forward : -transform.forward;
            _projectileReady = false;
            _activeProjectiles.Add(projectile.GetComponent<Projectile>());
            _timeSinceLastLaserEye = 0f;
            _armFullyExtended = false;
        }
    }

    public void FireLaserEyes()
    {
        _armFullyExtended = true;
    }
}
