using UnityEngine;

/// <summary>
/// One entry of a CharacterInput table: a bool input or a float input.
/// </summary>
public class InputValue
{
    protected bool _isBool;
    protected bool _isFloat;

    protected bool _boolValue;
    protected float _floatValue;

    public bool BoolValue
    {
        get { return _boolValue; }
        set { _boolValue = value; }
    }

    public float FloatValue
    {
        get { return _floatValue; }
        set { _floatValue = value; }
    }
}
