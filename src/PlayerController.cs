/*
 * Abstract base for a brawler fighter, driven either by keyboard and mouse or, when not human,
 * with an AIPlayer component added beside it. Every frame Update runs InputLogic, StateLogic and
 * MovementLogic in that order. Input is written into a CharacterInput component and read back to
 * drive animator bools. The animator's current state is then mapped to a States value that
 * switches the damage receiver and melee colliders. That state also picks the movement speed,
 * which is clamped to a window around the camera. Damage is a coroutine that lowers hp and, at
 * zero, starts the knock-down and Die coroutines; Die hands the camera scroller a scroll distance
 * and a list of fighters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class PlayerController : MonoBehaviour
{
    [SerializeField]
    protected bool _isEnemy = true;

    [SerializeField]
    protected float _AIMeleRange = 2f;
    [SerializeField]
    protected float _AIProjectileRange = 5f;
    [SerializeField]
    protected float _AIEngageRange = 10f;
    [SerializeField]
    protected float _AICloseEnough = 1f;
    [SerializeField]
    protected float _AIGiveUpTime = 1f;
    [SerializeField]
    protected float _AICorrectionCloseEnough = 1.5f;
    [SerializeField]
    protected float _AIStuckSvgDistanceMin = 0.01f;
    [SerializeField]
    protected int _maxActiveProjectiles = 5;
    [SerializeField]
    protected float _aiMeleDelayMin = 0.5f;
    [SerializeField]
    protected float _aiMeleDelayMax = 2f;
    [SerializeField]
    protected float _aiAttackDuration = 2f;    

    [SerializeField]
    protected float _walkSpeed;
    [SerializeField]
    protected float _attakcSpeed;
    [SerializeField]
    protected float _xMin;
    [SerializeField]
    protected float _xMax;
    [SerializeField]
    protected float _zMin;
    [SerializeField]
    protected float _zMax;
    [SerializeField]
    protected float _knockDownTime;
    [SerializeField]
    protected float _knockBackForce;
    [SerializeField]
    protected float _scrollBy = 20f;

    /// <summary>
    /// Each entry ties an animator state name to a States value; a State listed twice makes
    /// Dictionary.Add throw in Awake.
    /// </summary>
    [SerializeField]
    protected CharacterState[] _characterStates;
    protected Dictionary<States, int> _stateHashes;
    /// <summary>
    /// Keeps its previous value on any frame where the animator's state matches no entry.
    /// </summary>
    protected States _curState;
    [SerializeField]
    protected bool _attacking01;
    [SerializeField]
    protected bool _attacking02;
    [SerializeField]
    protected bool _attacking03;
    [SerializeField]
    protected bool _isBlocking;
    [SerializeField]
    protected bool _canMove;
    [SerializeField]
    protected GameObject _player;
    [SerializeField]
    protected GameObject _attack1;
    [SerializeField]
    protected GameObject _attack2;
    [SerializeField]
    protected GameObject _attack3;

    protected float _movementSpeed;
    protected bool _facingRight;
    protected Rigidbody _rb;
    protected Animator _anim;
    protected AnimatorStateInfo _currentStateInfo;
    protected bool _canLaunchProjectile;
    [SerializeField]
    protected int _hp;
    [SerializeField]
    protected BloodSplatter _bloodSplatter;
    protected CharacterInput _ci;

    [SerializeField]
    protected bool _isHuman;
    [SerializeField]
    protected SphereCollider[] _meleColliders;
    protected AIPlayer _aip;
    [SerializeField]
    protected DamageReporter _damageReceiver;
    /// <summary>
    /// Counts up every frame in StateLogic and is reset to zero by Damage.
    /// </summary>
    protected float _timeSinceLastDamage;
    protected PlayerController _myAttacker;
    protected float _timeAttacking;
    /// <summary>
    /// Holds up to ten sampled positions for the AI stuck check in MovementLogic.
    /// </summary>
    protected List<Vector3> _AILast10Positions;
    protected bool _aiStuck;

    /// <summary>
    /// Destroyed projectiles compare equal to null under Unity's rules and are pruned before the
    /// cap is checked.
    /// </summary>
    protected List<Projectile> _activeProjectiles;
    [SerializeField]
    protected Transform _cineCam;
    [SerializeField]
    protected List<PlayerController> _turnTheseGuysOnWhenIDie;
    protected CameraScroller _cs;

    public enum States
    {
        Idle,
        Walk,
        Jump,
        Fall,
        Hurt,
        Block,
        Projectile,
        Attack1,
        Attack2,
        Attack3
    }

    [System.Serializable]
    public class CharacterState
    {
        public string AnimatorStateName;
        public States State;
    }

    protected virtual void Awake()
    {
        _rb = GetComponent<Rigidbody>();
        // The animator lives on _player, so _player must be assigned before Awake runs.
        _anim = _player.GetComponent<Animator>();
        _movementSpeed = _walkSpeed;
        _canMove = true;
        _facingRight = true;
        _curState = States.Idle;
        _stateHashes = new Dictionary<States, int>();
        for (int i = 0; i < _characterStates.Length; i++)
        {
            _stateHashes.Add(_characterStates[i].State, Animator.StringToHash(_characterStates[i].AnimatorStateName));
        }
        _canLaunchProjectile = false;
        // Every fighter gets its own CharacterInput at runtime, whether human or not.
        _ci = this.gameObject.AddComponent<CharacterInput>();
        _aip = (_isHuman) ? null : this.gameObject.AddComponent<AIPlayer>();
        _timeSinceLastDamage = 0f;
        _timeAttacking = 0f;
        _AILast10Positions = new List<Vector3>();
        _aiStuck = false;
        _activeProjectiles = new List<Projectile>();
    }

    protected virtual void Start()
    {
        Singleton<CharacterManager>.Instance.RegisterCharacter(this, false);
        _cs = Singleton<CameraScroller>.Instance;
    }

    protected virtual void Update()
    {
        // Input runs first so animator bools are set before the state is read, and movement then
        // uses the state found this frame to pick its speed.
        InputLogic();
        StateLogic();
        MovementLogic();
    }

    protected virtual IEnumerator Die()
    {
        _cs.MoveForward(_scrollBy, _turnTheseGuysOnWhenIDie);

        _bloodSplatter.Die();

        // The damage receiver component is destroyed at once, while the whole object only goes
        // after the two-second wait.
        Destroy(_damageReceiver);

        yield return new WaitForSeconds(2f);

        Destroy(this.gameObject);
    }

    /// <summary>
    /// Being an iterator, nothing here runs unless the caller passes the result to StartCoroutine.
    /// </summary>
    public IEnumerator Damage(Vector3 hitPoint, Vector3 normal)
    {
        _anim.SetBool("Hurt", true);
        Debug.LogWarning("OUCH!!!!! :[");
        _timeSinceLastDamage = 0f;
        // Hurt stays true for exactly one frame; hp drops on the next frame, after this yield.
        yield return null;
        _anim.SetBool("Hurt", false);
        _hp--;
        _bloodSplatter.NextSplatter(hitPoint, normal);
        // The hit that takes the last hp knocks the fighter down and kills it, once even when two
        // hits land in the same frame; disabling stops Update, but the coroutines keep running.
        if (_hp == 0)
        {
            StartCoroutine(KnockedDown());
            StartCoroutine(Die());
            this.enabled = false;
            Debug.LogWarning("ARRRGGHHHH! ;`[");
        }
    }

    protected virtual void StateLogic()
    {
        // Stored for subclasses; the loop below reads the animator again itself.
        _currentStateInfo = _anim.GetCurrentAnimatorStateInfo(0);
        // fullPathHash hashes the layer name plus the state name, so each AnimatorStateName must
        // be the full path such as "Base Layer.Idle", or it never matches.
        foreach (KeyValuePair<States, int> kvp in _stateHashes)
        {
            if(_anim.GetCurrentAnimatorStateInfo(0).fullPathHash == kvp.Value)
            {
                _curState = kvp.Key;
                break;
            }
        }

        switch (_curState)
        {
            case States.Idle:                
            case States.Walk:
            case States.Jump:
            case States.Fall:
            case States.Hurt:
            case States.Projectile:
                // The attack timer only builds up while an attack state lasts and restarts from
                // zero in any of these states.
                _timeAttacking = 0f;
                break;
            case States.Block:
                // On the first Block frame the receiver is switched off and the timer reset; later
                // Block frames find it already off and do nothing.
                if (_damageReceiver.enabled)
                {
                    _damageReceiver.enabled = false;
                    _timeAttacking = 0f;
                }
                break;
            case States.Attack1:
            case States.Attack2:
            case States.Attack3:
                _timeAttacking += Time.deltaTime;
                break;
            default:
                Debug.LogError("Unknown State! o.0");
                break;
        }

        // Any state other than Block turns the receiver back on, so it is off only while blocking.
        if (_curState != States.Block)
        {
            if (!_damageReceiver.enabled)
            {
                _damageReceiver.enabled = true;
            }
        }

        if (_canLaunchProjectile)
        {
            if(_curState != States.Projectile)
            {
                _canLaunchProjectile = false;
            }
        }

        // The first melee collider is used as the flag for the whole array, which must be
        // non-empty and is always switched as a group.
        if (_curState == States.Attack1 || _curState == States.Attack2 || _curState == States.Attack3)
        {
            if (!_meleColliders[0].enabled)
            {
                for (int i = 0; i < _meleColliders.Length; i++)
                {
                    _meleColliders[i].enabled = true;
                }
            }
        }
        else if (_curState != States.Attack1 && _curState != States.Attack2 && _curState != States.Attack3)
        {
            if (_meleColliders[0].enabled)
            {
                for (int i = 0; i < _meleColliders.Length; i++)
                {
                    _meleColliders[i].enabled = false;
                }
            }
        }

        _timeSinceLastDamage += Time.deltaTime;
    }

    protected void InputLogic()
    {
        if (_isHuman)
        {
            // Attack and projectile use key-down, true for a single frame, while block uses GetKey
            // and stays true while held.
            _ci.SetBool(CharacterInput.Inputs.Attack, Input.GetKeyDown(KeyCode.P) || Input.GetMouseButtonDown(0));
            _ci.SetBool(CharacterInput.Inputs.Block, Input.GetKey(KeyCode.LeftShift));
            _ci.SetBool(CharacterInput.Inputs.Projectile, Input.GetKeyDown(KeyCode.L) || Input.GetMouseButtonDown(1));
            // The Input Manager axes give values from -1 to 1, smoothed over a few frames.
            _ci.SetFloat(CharacterInput.Inputs.Move_Horizontal, Input.GetAxis("Horizontal"));
            _ci.SetFloat(CharacterInput.Inputs.Move_Vertical, Input.GetAxis("Vertical"));
        }

        if (_ci.GetValue(CharacterInput.Inputs.Attack).BoolValue)
        {
            _anim.SetBool("Attack", true);
        }
        else
        {
            _anim.SetBool("Attack", false);
        }

        // _attack1 is shown for as long as Attacking01 is true; SetAttacks sets and clears that
        // flag.
        if (_attacking01)
        {
            _attack1.SetActive(true);
        }
        else
        {
            _attack1.SetActive(false);
        }

        // Blocking
        if (_ci.GetValue(CharacterInput.Inputs.Block).BoolValue)
        {
            _anim.SetBool("Block", true);
            _isBlocking = true;
        }
        else
        {
            _anim.SetBool("Block", false);
            _isBlocking = false;
        }

        // Firing projectiles
        if (_ci.GetValue(CharacterInput.Inputs.Projectile).BoolValue)
        {
            // The list is walked backwards so RemoveAt does not shift an entry that has not been
            // checked yet.
            for (int i = _activeProjectiles.Count - 1; i >= 0; i--)
            {
                if (_activeProjectiles[i] == null)
                {
                    _activeProjectiles.RemoveAt(i);
                }
            }
            // With the default cap of 5 and five live projectiles, the request is ignored until
            // one is destroyed.
            if (_activeProjectiles.Count < _maxActiveProjectiles)
            {
                _anim.SetBool("Projectile", true);
                _canLaunchProjectile = true;
            }
        }
        else
        {
            _anim.SetBool("Projectile", false);
        }
    }

    protected void MovementLogic()
    {
        // Horizontal input drives x and vertical input drives z; y is always zero.
        Vector3 Movement = new Vector3(_ci.GetValue(CharacterInput.Inputs.Move_Horizontal).FloatValue, 0, _ci.GetValue(CharacterInput.Inputs.Move_Vertical).FloatValue);

        // Velocity is overwritten every frame, so its vertical part is set to zero each time.
        _rb.velocity = Movement * _movementSpeed;

        // x is kept in [cam.x - _xMin, cam.x + _xMax], so _xMin is a distance to the left, while z
        // uses cam.z + _zMin, a signed offset. With the camera at x = 10 and both x limits at 8, x
        // stays in [2, 18].
        _rb.position = new Vector3(Mathf.Clamp(_rb.position.x, _cineCam.position.x - _xMin, _cineCam.position.x + _xMax), transform.position.y, Mathf.Clamp(_rb.position.z, _cineCam.position.z + _zMin, _cineCam.position.z + _zMax));

        // Within this class _canMove only gates flipping, so during a knock-down the fighter keeps
        // its facing.
        if (_ci.GetValue(CharacterInput.Inputs.Move_Horizontal).FloatValue > 0 && !_facingRight && _canMove)
        {
            Flip();
        }
        else if (_ci.GetValue(CharacterInput.Inputs.Move_Horizontal).FloatValue < 0 && _facingRight && _canMove)
        {
            Flip();
        }

        // Speed gets the squared speed; a velocity of (3, 0, 4) sends 25.
        _anim.SetFloat("Speed", _rb.velocity.sqrMagnitude);

        // The speed chosen here applies to the velocity set on the next frame.
        if (_curState == States.Idle || _curState == States.Walk)
        {
            _movementSpeed = _walkSpeed;
        }
        else
        {
            _movementSpeed = _attakcSpeed;
        }

        // For AI, frames one to ten each store a position; the eleventh compares the current
        // position to their average, then clears the list, so the check repeats every eleven
        // frames.
        if(!_isHuman && _AILast10Positions.Count < 10)
        {
            _AILast10Positions.Add(transform.position);
        }
        else if(!_isHuman)
        {
            // A walking AI whose position lies within 0.01 of the average is marked stuck; only
            // the AIStuck setter clears the flag.
            if(_curState == States.Walk && Vector3.Distance(transform.position, AveragePosition(_AILast10Positions.ToArray())) < _AIStuckSvgDistanceMin)
            {
                _aiStuck = true;
            }
            _AILast10Positions.Clear();
        }
    }

    /// <summary>
    /// Called here only with ten positions; an empty array would give NaN components, since 0/0 in
    /// floating point is NaN.
    /// </summary>
    protected Vector3 AveragePosition(Vector3[] positions)
    {
        Vector3 averagePosition = Vector3.zero;
        for (int i = 0; i < positions.Length; i++)
        {
            averagePosition += positions[i];
        }
        return averagePosition / positions.Length;
    }

    protected virtual void Flip()
    {
        _facingRight = !_facingRight;
        // The mirror negates _player's local z scale, not x, and leaves this object's own
        // transform untouched.
        _player.transform.localScale = new Vector3(_player.transform.localScale.x, _player.transform.localScale.y, _player.transform.localScale.z * -1);
    }

    protected IEnumerator KnockedDown()
    {
        // Play jumps straight into FALL, without waiting for the Fall bool's transition.
        _anim.Play("FALL");
        _anim.SetBool("Fall", true);
        _canMove = false;
        // The push always points away from the facing side: facing right is pushed along
        // -transform.right.
        if (!_facingRight)
        {
            _rb.AddForce(transform.right * _knockBackForce);
        }
        else if (_facingRight)
        {
            _rb.AddForce(transform.right * (-1 * _knockBackForce));
        }
        // _canMove is restored only after _knockDownTime seconds.
        yield return new WaitForSeconds(_knockDownTime);
        _anim.SetBool("Fall", false);
        _canMove = true;
    }

    public bool Attacking01
    {
        get { return _attacking01; }
        set { _attacking01 = value; }
    }

    public bool Attacking02
    {
        get { return _attacking02; }
        set { _attacking02 = value; }
    }

    public bool Attacking03
    {
        get { return _attacking03; }
        set { _attacking03 = value; }
    }

    public bool IsEnemy { get { return _isEnemy; } }
    public bool IsHuman { get { return _isHuman; } }
    public float AIProjectileRange { get { return _AIProjectileRange; } }
    public float AIMeleRange { get { return _AIMeleRange; } }
    public float AIEngageRange { get { return _AIEngageRange; } }
    public float AICloseEnough { get { return _AICloseEnough; } }
    public bool FacingRight { get { return _facingRight; } }
    public float TimeSinceLastDamage { get { return _timeSinceLastDamage; } set { _timeSinceLastDamage = value; } }
    /// <summary>
    /// Write-only here; the stored attacker is not read anywhere in this class.
    /// </summary>
    public PlayerController MyAttacker { set { _myAttacker = value; } }
    public float TimeAttacking { get { return _timeAttacking; } set { _timeAttacking = value; } }
    public float AIGiveUpTime { get { return _AIGiveUpTime; } }
    public float AICorrectionCloseEnough { get { return _AICorrectionCloseEnough; } }
    public bool AIStuck { get { return _aiStuck; } set { _aiStuck = value; } }
    public float AIMeleDelayMin { get { return _aiMeleDelayMin; } }
    public float AIMeleDelayMax { get { return _aiMeleDelayMax; } }
    public float AIAttackDuration { get { return _aiAttackDuration; } }
    public Transform CineCam { get { return _cineCam; } }
}
