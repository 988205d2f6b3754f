/*
 * Forwards calls to the fighter's attack flags, one set and one clear method for each of the three
 * attacks, plus one method that clears all three at once. PlayerController reads Attacking01 each
 * frame to show or hide its first attack object.
 */
using UnityEngine;

public class SetAttacks : MonoBehaviour {

    [SerializeField]
    protected PlayerController _attackingScript;

    protected void Attack01()
    {
        _attackingScript.Attacking01 = true;
    }

    protected void NotAttack01()
    {
        _attackingScript.Attacking01 = false;
    }

    protected void Attack02()
    {
        _attackingScript.Attacking02 = true;
    }

    protected void NotAttack02()
    {
        _attackingScript.Attacking02 = false;
    }

    protected void Attack03()
    {
        _attackingScript.Attacking03 = true;
    }

    protected void NotAttack03()
    {
        _attackingScript.Attacking03 = false;
    }

    /// <summary>
    /// Clears all three flags together, so no attack object stays active when the fighter goes back
    /// to idle.
    /// </summary>
    protected void NotAttackIdle()
    {
        _attackingScript.Attacking01 = false;
        _attackingScript.Attacking02 = false;
        _attackingScript.Attacking03 = false;
    }

    /// <summary>
    /// Only valid when the fighter is a QuanefenController; with any other type, the cast gives null.
    /// </summary>
    public void FireLaserEyes()
    {
        (_attackingScript as QuanefenController).FireLaserEyes();
    }
}
