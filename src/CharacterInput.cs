/*
 * Holds one value per input of a character, so the player or the AI can write inputs and the
 * character controller can read them. Awake creates a FloatInput at 0 for each movement axis and a
 * BoolInput set to false for each button.
 */
using System.Collections.Generic;
using UnityEngine;
public class CharacterInput : MonoBehaviour
{
    public enum Inputs
    {
        Move_Horizontal,
        Move_Vertical,

        Jump,
        Block,
        Projectile,
        Attack,
        /// <summary>
        /// Count marker, not an input; Awake loops up to it, so a new input goes above it and needs
        /// a case in each switch.
        /// </summary>
        Length
    }


    protected Dictionary<Inputs, InputValue> _inputs;
    protected void Awake()
    {
        _inputs = new Dictionary<Inputs, InputValue>();

        for(int i = 0; i < (int) Inputs.Length; i++)
        {
            Inputs curInput = (Inputs) i;
            switch (curInput)
            {
                case Inputs.Move_Horizontal:
                case Inputs.Move_Vertical:
                    _inputs.Add(curInput, new FloatInput(0));
                    break;

                case Inputs.Jump:
                case Inputs.Block:
                case Inputs.Attack:
                case Inputs.Projectile:
                    _inputs.Add(curInput, new BoolInput(false));
                    break;

                default:
                    Debug.LogError("HERP!!##!@#");
                    break;
            }
        }
    }

    public InputValue GetValue(Inputs inputType)
    {
        // Throws for a key Awake did not create, such as Length.
        return _inputs[inputType];
    }

    public void SetBool(Inputs inputType, bool boolValue)
    {
        switch (inputType)
        {
            case Inputs.Jump:
            case Inputs.Block:
            case Inputs.Attack:
            case Inputs.Projectile:
                // Writes into the stored InputValue object, so a caller holding it from GetValue
                // sees the change.
                _inputs[inputType].BoolValue = boolValue;
                break;

            default:
                // A value of the wrong kind is logged and ignored, not converted.
                Debug.LogWarning("Not a bool value silly!");
                break;
        }
    }

    public void SetFloat(Inputs inputType, float floatValue)
    {
        switch (inputType)
        {
            case Inputs.Move_Horizontal:
            case Inputs.Move_Vertical:
                _inputs[inputType].FloatValue = floatValue;
                break;

            default:
                Debug.LogError("Not a float value silly!");
                break;
        }
    }
}
