/*
 * Checks that CharacterInput keeps the value set with the kind each input is used with. It also
 * checks that an input never set reads 0.
 */
using UnityEngine;
using Xunit;

// The engine stand-in has one scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class InputTests
{
    [Fact]
    public void InputTableKeepsOneValueOfItsKindPerInput()
    {
        CharacterInput ci = new GameObject("Fighter").AddComponent<CharacterInput>();

        ci.SetFloat(CharacterInput.Inputs.Move_Horizontal, -1);
        ci.SetBool(CharacterInput.Inputs.Attack, true);
        // A SetBool on Move_Horizontal and a SetFloat on Attack are expected not to show in the
        // values read back.
        ci.SetBool(CharacterInput.Inputs.Move_Horizontal, true);
        ci.SetFloat(CharacterInput.Inputs.Attack, 0.5f);

        Assert.Equal(-1, ci.GetValue(CharacterInput.Inputs.Move_Horizontal).FloatValue);
        Assert.False(ci.GetValue(CharacterInput.Inputs.Move_Horizontal).BoolValue);
        Assert.True(ci.GetValue(CharacterInput.Inputs.Attack).BoolValue);
        Assert.Equal(0, ci.GetValue(CharacterInput.Inputs.Attack).FloatValue);
        Assert.Equal(0, ci.GetValue(CharacterInput.Inputs.Move_Vertical).FloatValue);
    }
}
