/*
 * Checks scene flow through Host input. The title scene MianMenu draws Start and the control list
 * and loads Intro when Start is clicked or pressed. Escape goes from Intro to MianMenu and from
 * MianMenu to Host.Quit. The HitTest scene throws the Dummy body at the player.
 */
using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void TitleScreenDrawsStartAndTheControlsAndStartLoadsIntro()
    {
        Game.Load("MianMenu");
        // A click at 10,10 misses Start's rect, whose corner is at 350,250 and which is 100 wide
        // and high, so the scene stays. A click at 400,300 lies inside it.
        Game.Play("click 10 10");
        Assert.Contains("button Start (350, 250, 100, 100)", GUI.Drawn);
        Assert.Contains(GUI.Drawn, d => d.Contains("LeftShift - Block"));
        Assert.Equal("MianMenu", Scenes.Current);

        Game.Play("click 400 300");
        Assert.Equal("Intro", Scenes.Current);
    }

    [Fact]
    public void StartButtonLoadsIntro()
    {
        Game.Load("MianMenu");
        Game.Play("press Start");
        Assert.Equal("Intro", Scenes.Current);
    }

    [Fact]
    public void EscapeGoesBackToTheMenuFromTheFight()
    {
        Game.Load("Intro");
        Game.Play("Escape");
        Assert.Equal("MianMenu", Scenes.Current);
    }

    [Fact]
    public void EscapeQuitsFromTheMenu()
    {
        Game.Load("MianMenu");
        Game.Play("");
        Assert.False(Host.Quit);
        Game.Play("Escape");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void HitTestRigThrowsItsBodyAtThePlayerAndPutsItBack()
    {
        Game.Load("HitTest");
        Rigidbody dummy = GameObject.Find("Dummy").GetComponent<Rigidbody>();
        Game.Play("Space", "10");
        Assert.Equal(19, Game.Hp("Quanefen"));

        Game.Play("R");
        // Positions are compared as strings, which ToString rounds to two decimals.
        Assert.Equal(new Vector3(5, 1, 0).ToString(), dummy.position.ToString());
        Assert.Equal(0, dummy.velocity.sqrMagnitude);
        Game.Play("5");
        Assert.Equal(new Vector3(5, 1, 0).ToString(), dummy.position.ToString());
    }

    [Fact]
    public void HitOnTheGroundLayerDoesNoDamageButThePunchCheckLogsIt()
    {
        Game.Load("HitTest");
        // On the Ground layer the hit leaves hp at 20, yet the logged check still names the body.
        GameObject.Find("Quanefen Body").layer = LayerMask.NameToLayer("Ground");
        string log = Game.Logged(() => Game.Play("Space", "10"));
        Assert.Contains("DING$(@$^&(#$(#$^& --- Quanefen Body", log);
        Assert.Equal(20, Game.Hp("Quanefen"));
    }
}
