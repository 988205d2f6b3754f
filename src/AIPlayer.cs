/*
 * Makes a character fight on its own by writing its CharacterInput each frame. UpdateInputs runs a
 * give-up check, or while correcting a check for reaching the correction target, and then
 * refreshes the target, releases Attack, and runs movement and attack. _attackSuspendDuration
 * links movement and attack: below zero the AI moves and attacks, above zero it pauses. After
 * attacking too long without landing a hit, or when flagged stuck, it heads for a non-interactible
 * target and then resumes normal targeting.
 */
using UnityEngine;

public class AIPlayer : MonoBehaviour
{
    protected PlayerController _target;
    protected PlayerController _pc;
    /// <summary>
    /// Refreshed each frame by VerifyTarget; positive infinity when there is no target, which keeps
    /// it outside every range check.
    /// </summary>
    protected float _targetDistance;

    protected CharacterInput _ci;

    /// <summary>
    /// True while heading for the target GiveUpCheck picked; it turns off attacks and the
    /// engage-range gate on movement.
    /// </summary>
    protected bool _correcting;

    protected float _attackDuration;

    protected bool _attackSuspended;
    /// <summary>
    /// Below zero means free to move and attack; a positive value is a pause in seconds that counts
    /// down in AttackLogic.
    /// </summary>
    protected float _attackSuspendDuration;

    protected void Awake()
    {
        _ci = GetComponent<CharacterInput>();
        _correcting = false;
        _attackDuration = 0;
        _attackSuspended = false;
        _attackSuspendDuration = -1;
    }

    protected void Start()
    {
        _pc = GetComponent<PlayerController>();
        _target = null;
        _targetDistance = float.PositiveInfinity;
    }

    protected void Update()
    {
        UpdateInputs();
    }

    /// <summary>
    /// VerifyTarget must run before MoveLogic and AttackLogic so they read a current distance, and
    /// ReleaseBools must clear Attack before AttackLogic decides whether to press it again.
    /// </summary>
    protected void UpdateInputs()
    {
        if(!_correcting)
        {
            GiveUpCheck();
        }
        else
        {
            CorrectionMoveLogic();
        }

        VerifyTarget();
        ReleaseBools();
        MoveLogic();
        AttackLogic();
    }

    protected void CorrectionMoveLogic()
    {
        // Both give-up timers restart on arrival, so the AI does not give up again at once on the
        // fresh target.
        if (Vector3.Distance(_pc.transform.position, _target.transform.position) <= _pc.AICorrectionCloseEnough)
        {
            _correcting = false;
            _pc.TimeAttacking = 0;
            _target.TimeSinceLastDamage = 0;
            _target = Singleton<CharacterManager>.Instance.GetTarget(_pc);
        }
    }

    protected void MoveLogic()
    {
        if (_attackSuspendDuration < 0)
        {
            if(_correcting || _targetDistance <= _pc.AIEngageRange)
            {
                // facingAway means the target is to the right and both face left, so the AI has
                // its back to the target; facingAway2 is the mirror case. Either one forces a step
                // toward the target, even inside melee range.
                bool facingAway = !_correcting && _target.transform.position.x > transform.position.x && _target.FacingRight == false && _pc.FacingRight == false;
                bool facingAway2 = !_correcting && _target.transform.position.x < transform.position.x && _target.FacingRight == true && _pc.FacingRight == true;

                // Inside melee range and facing correctly, the axes are not written and keep last
                // frame's values.
                if (facingAway || facingAway2 || _targetDistance > _pc.AIMeleRange)
                {
                    // Example: AI at x=2, target at x=5, AICloseEnough 0.5: the gap of 3 is over
                    // 0.5 and the target is to the right, so Move_Horizontal becomes 1.
                    if (!facingAway2 && !facingAway && Mathf.Abs(_target.transform.position.x - transform.position.x) <= _pc.AICloseEnough)
                    {
                        _ci.SetFloat(CharacterInput.Inputs.Move_Horizontal, 0);
                    }
                    else
                    {
                        if ((_target.transform.position.x < transform.position.x) || facingAway2)
                        {
                            _ci.SetFloat(CharacterInput.Inputs.Move_Horizontal, -1);
                        }
                        else if ((_target.transform.position.x > transform.position.x) || facingAway)
                        {
                            _ci.SetFloat(CharacterInput.Inputs.Move_Horizontal, 1);
                        }
                    }

                    if (Mathf.Abs(_target.transform.position.z - transform.position.z) <= _pc.AICloseEnough)
                    {
                        _ci.SetFloat(CharacterInput.Inputs.Move_Vertical, 0);
                    }
                    else
                    {
                        if (_target.transform.position.z < transform.position.z)
                        {
                            _ci.SetFloat(CharacterInput.Inputs.Move_Vertical, -1);
                        }
                        else if (_target.transform.position.z > transform.position.z)
                        {
                            _ci.SetFloat(CharacterInput.Inputs.Move_Vertical, 1);
                        }
                    }
                }
            }
        }
        else
        {
            _ci.SetFloat(CharacterInput.Inputs.Move_Horizontal, 0);
            _ci.SetFloat(CharacterInput.Inputs.Move_Vertical, 0);
        }
    }

    protected void AttackLogic()
    {
        if (!_correcting &&  _targetDistance <= _pc.AIProjectileRange)
        {
            if(_targetDistance <= _pc.AIMeleRange)
            {
                // ReleaseBools has just cleared Attack, so this holds and the button is pressed
                // again on each frame of a burst.
                if (_ci.GetValue(CharacterInput.Inputs.Attack).BoolValue == false)
                {
                    if (_attackSuspendDuration < 0)
                    {
                        _attackDuration += Time.deltaTime;
                        _ci.SetBool(CharacterInput.Inputs.Attack, true);
                    }
                    else
                    {
                        _attackSuspendDuration -= Time.deltaTime;
                    }

                    // Example: AIAttackDuration 0.5 at 60 frames per second gives about 30 pressed
                    // frames, then a pause drawn between AIMeleDelayMin and AIMeleDelayMax.
                    if (_attackDuration >= _pc.AIAttackDuration)
                    {
                        _attackDuration = 0;
                        _attackSuspendDuration = Random.Range(_pc.AIMeleDelayMin, _pc.AIMeleDelayMax);
                    }
                }
            }
            else
            {
                if(_attackSuspendDuration > 0.0f)
                {
                    _attackSuspendDuration -= Time.deltaTime;
                }
            }
        }
        else
        {
            if (_attackSuspendDuration > 0.0f)
            {
                _attackSuspendDuration -= Time.deltaTime;
            }
        }
    }

    protected void GiveUpCheck()
    {
        // Holding both timers at zero during a pause keeps the pause from counting toward giving
        // up.
        if(_attackSuspendDuration > 0.0f)
        {
            _pc.TimeAttacking = 0;
            _target.TimeSinceLastDamage = 0;
            return;
        }
        // Gives up when both timers reach AIGiveUpTime, or when the controller flags it stuck; the
        // flag is cleared so it triggers once.
        if((_pc.TimeAttacking >= _pc.AIGiveUpTime
            && _target.TimeSinceLastDamage >= _pc.AIGiveUpTime) || _pc.AIStuck)
        {
            _pc.AIStuck = false;
            _correcting = true;
            _target = Singleton<CharacterManager>.Instance.GetTarget(_pc, true);
        }
    }

    protected void VerifyTarget()
    {
        // Unity's bool test is false for a destroyed target as well as null, so a dead target is
        // replaced. With no target found, the distance stays out of every range.
        if (!_target)
        {
            _target = Singleton<CharacterManager>.Instance.GetTarget(_pc);
        }

        _targetDistance = (_target) ? Vector3.Distance(transform.position, _target.transform.position) : float.PositiveInfinity;
    }

    protected void ReleaseBools()
    {
        _ci.SetBool(CharacterInput.Inputs.Attack, false);
    }
}
