/*
 * An InputValue carrying a bool and flagged as a bool input.
 */
using UnityEngine;

public class BoolInput : InputValue
{
    public BoolInput(bool boolValue)
    {
        _isBool = true;
        _isFloat = false;

        _boolValue = boolValue;
        _floatValue = 0;
    }
}
