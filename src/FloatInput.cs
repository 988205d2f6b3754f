/*
 * An InputValue carrying a float and flagged as a float input.
 */
using UnityEngine;

public class FloatInput : InputValue
{
    public FloatInput(float floatValue)
    {
        _isBool = false;
        _isFloat = true;

        _boolValue = false;
        _floatValue = floatValue;
    }
}
