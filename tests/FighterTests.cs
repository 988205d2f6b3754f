/*
 * Drives the Intro scene through Game and reads fighters' private fields through Scenes to check
 * walking, the camera window, punches, blocking, death and the next wave, laser shots and the
 * Eyebot AI's chase and detours. Each test starts with Game.Load, so it sees only the scene it
 * loaded. It then asserts, between Play calls, on positions, hp, the state names from Host.State
 * and logged text. The expected numbers are tied to the game's speeds, ranges and timings, so
 * changing those means changing them here.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class FighterTests
{
    /// <summary>
    /// GetComponent gives null when the fighter's object has no AIPlayer.
    /// </summary>
    private static AIPlayer Ai(string name)
    {
        return Game.Fighter(name).GetComponent<AIPlayer>();
    }

    /// <summary>
    /// Counts the children of the fighter's _bloodSplatter that are active. The tests expect one
    /// after a single landed hit and two after a death.
    /// </summary>
    private static int ActiveSplatters(string name)
    {
        BloodSplatter blood = (BloodSplatter)Scenes.Get(Game.Fighter(name), "_bloodSplatter");
        return blood.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
    }

    [Fact]
    public void HumanFighterWalksFlipsAndUsesItsKeys()
    {
        Game.Load("Intro");
        PlayerController player = Game.Fighter("Quanefen");
        Game.Play("D W");
        Vector3 at = Game.At("Quanefen");
        Game.Play("10 D W");
        Assert.Equal(at.x + 1.5f, Game.At("Quanefen").x, 3);
        Assert.Equal(at.z + 1.5f, Game.At("Quanefen").z, 3);
        Assert.True(player.FacingRight);
        Game.Play("A");
        Assert.False(player.FacingRight);

        // Blocking moves at attack speed.
        Game.Play("3 LeftShift A");
        // The block is already on when x is read, so the next ten frames cover 0.5 while blocking,
        // against 1.5 when walking.
        float x = Game.At("Quanefen").x;
        Game.Play("10 LeftShift A");
        Assert.Equal("Block", Host.State(player));
        Assert.Equal(x - 0.5f, Game.At("Quanefen").x, 3);

        // A frame with no keys comes before Mouse0, and Mouse1 comes ten frames later, once the
        // punch has had time.
        Game.Play("", "Mouse0");
        Assert.Equal("Attack1", Host.State(player));
        Game.Play("10", "Mouse1");
        Assert.Equal("Projectile", Host.State(player));
    }

    [Fact]
    public void FighterStaysInsideTheWindowAroundTheCamera()
    {
        Game.Load("Intro");
        // The fighter is held inside x -8 to 8 and z -2 to 2, and 60 and 120 frames are enough to
        // press it against each corner.
        Game.Play("60 A S");
        Assert.Equal(-8, Game.At("Quanefen").x, 3);
        Assert.Equal(-2, Game.At("Quanefen").z, 3);
        Game.Play("120 D W");
        Assert.Equal(8, Game.At("Quanefen").x, 3);
        Assert.Equal(2, Game.At("Quanefen").z, 3);
    }

    [Fact]
    public void PunchAtMeleeRangeHurtsTheEyebotByOneWithASplatter()
    {
        Game.Load("Intro");
        Game.Play("20 D", "12", "P");
        Assert.Equal(3, Game.Hp("Eyebot"));
        // Hp still reads 3 right after P and drops to 2 only eight frames on, with one splatter
        // shown.
        Game.Play("8");
        Assert.Equal(2, Game.Hp("Eyebot"));
        Assert.Equal(1, ActiveSplatters("Eyebot"));
    }

    [Fact]
    public void BlockTurnsTheReceiverOffUntilReleased()
    {
        Game.Load("Intro");
        DamageReporter receiver = (DamageReporter)Scenes.Get(Game.Fighter("Quanefen"), "_damageReceiver");
        List<string> eyebotStates = new List<string>();
        // Eighty blocking frames give the Eyebot time to swing, as the Attack1 it shows proves,
        // yet the player keeps all 20 hp while its receiver is off.
        for (int i = 0; i < 80; i++)
        {
            Game.Play("LeftShift");
            eyebotStates.Add(Host.State(Game.Fighter("Eyebot")));
        }
        Assert.Contains("Attack1", eyebotStates);
        Assert.Equal(20, Game.Hp("Quanefen"));
        Assert.False(receiver.enabled);

        // Two frames without LeftShift turn the receiver back on.
        Game.Play("", "");
        Assert.True(receiver.enabled);
    }

    [Fact]
    public void DeathKnocksDownScrollsOnWakesTheNextWaveAndRemovesTheFighter()
    {
        Game.Load("Intro");
        Game.Play("20 D", "12");
        PlayerController eyebot = Game.Fighter("Eyebot");
        // Punches every six frames until the Eyebot is disabled. The cap of ten tries makes a miss
        // fail at the hp check instead of looping forever.
        for (int i = 0; i < 10 && eyebot.enabled; i++)
        {
            Game.Play("P", "6");
        }
        Assert.Equal(0, Game.Hp("Eyebot"));
        Assert.Equal("FALL", Host.State(eyebot));
        Assert.False(eyebot.enabled);
        Assert.True((DamageReporter)Scenes.Get(eyebot, "_damageReceiver") == null);
        Assert.Equal(2, ActiveSplatters("Eyebot"));
        Assert.False(Game.Fighter("Eyebot 2").enabled);

        // Twenty frames after the death, the camera has scrolled to x 20 and Eyebot 2 is awake,
        // while the dead Eyebot still exists. Twenty more frames and it is gone.
        Game.Play("20");
        Assert.Equal(20, GameObject.Find("Camera").transform.position.x, 3);
        Assert.True(Game.Fighter("Eyebot 2").enabled);
        Assert.True(eyebot != null);

        Game.Play("20");
        Assert.True(eyebot == null);
    }

    [Fact]
    public void TwoHitsInOneFrameOnTheLastHpKillOnce()
    {
        Game.Load("Intro");
        Game.Play("");
        PlayerController eyebot = Game.Fighter("Eyebot");
        // With hp at 1, both Damage calls land before the next frame runs.
        Scenes.Set(eyebot, "_hp", 1);
        DamageReporter receiver = (DamageReporter)Scenes.Get(eyebot, "_damageReceiver");
        // Two fists land in the same frame.
        receiver.Damage(Vector3.zero, Vector3.zero);
        receiver.Damage(Vector3.zero, Vector3.zero);
        string log = Game.Logged(() => Game.Play(""));
        // Die scrolls the camera, logging the fighters it will wake.
        Assert.Single(Regex.Matches(log, "_activateThese.Count"));
    }

    [Fact]
    public void LaserEyesFlyTheWayTheFighterFacesAndHurtWhatTheyReach()
    {
        Game.Load("Intro");
        Game.Play("L", "3");
        // Single fails unless exactly one Projectile exists three frames after L.
        Projectile laser = Object.FindObjectsOfType<Projectile>().Single();
        float x = laser.transform.position.x;
        Game.Play("");
        Assert.True(laser.transform.position.x > x);

        // Within twenty frames the laser has reached the Eyebot, taken its hp from 3 to 2 and been
        // destroyed.
        Game.Play("20");
        Assert.True(laser == null);
        Assert.Equal(2, Game.Hp("Eyebot"));
    }

    [Fact]
    public void AtMostFiveLasersFlyAndMissesAreGoneAfterTheirSelfDestructTime()
    {
        Game.Load("Intro");
        Scenes.Set(Game.Fighter("Eyebot"), "_AIEngageRange", 0f);
        // A turns the player to face left, away from the Eyebot, which stands to its right.
        Game.Play("A");
        for (int i = 0; i < 5; i++)
        {
            Game.Play("L", "6");
        }
        Assert.Equal(5, Object.FindObjectsOfType<Projectile>().Length);
        // A sixth L is refused: the count stays 5 and the player stays Idle.
        Game.Play("L", "2");
        Assert.Equal(5, Object.FindObjectsOfType<Projectile>().Length);
        Assert.Equal("Idle", Host.State(Game.Fighter("Quanefen")));

        Game.Play("40");
        Assert.Empty(Object.FindObjectsOfType<Projectile>());
        // The destroyed ones are pruned, so the cap lets a new shot go.
        Game.Play("L", "3");
        Assert.Single(Object.FindObjectsOfType<Projectile>());
    }

    [Fact]
    public void EyebotChasesFacesStopsAndAttacksInBurstsWithPauses()
    {
        Game.Load("Intro");
        List<bool> attacking = new List<bool>();
        for (int i = 0; i < 200; i++)
        {
            Game.Play("");
            attacking.Add(Host.State(Game.Fighter("Eyebot")) == "Attack1");
        }
        Assert.False(Game.Fighter("Eyebot").FacingRight);
        Assert.InRange(Game.At("Eyebot").x - Game.At("Quanefen").x, 1, 2);
        Assert.True(Game.Hp("Quanefen") < 20);

        // Runs of frames without attacking, between two bursts: each is a pause of 0.5 to 2 s, less
        // what is left of the last punch.
        string runs = string.Concat(attacking.SkipWhile(a => !a).Select(a => a ? 'A' : '.')).TrimEnd('.');
        string[] pauses = runs.Split('A', System.StringSplitOptions.RemoveEmptyEntries);
        Assert.NotEmpty(pauses);
        Assert.All(pauses, p => Assert.InRange(p.Length, 3, 41));
    }

    [Fact]
    public void EyebotGivesUpOnABlockingTargetDetoursToTheWaypointAndComesBack()
    {
        Game.Load("Intro");
        Vector3 waypoint = Game.At("Waypoint");
        bool detoured = false;
        // Blocks until the AI's _correcting flag turns on, then until it turns off again. By then
        // the Eyebot must be within AICorrectionCloseEnough of where the Waypoint stood at load.
        for (int i = 0; i < 200 && !detoured; i++)
        {
            Game.Play("LeftShift");
            detoured = (bool)Scenes.Get(Ai("Eyebot"), "_correcting");
        }
        Assert.True(detoured);
        for (int i = 0; i < 200 && detoured; i++)
        {
            Game.Play("LeftShift");
            detoured = (bool)Scenes.Get(Ai("Eyebot"), "_correcting");
        }
        Assert.False(detoured);
        Assert.True(Vector3.Distance(Game.At("Eyebot"), waypoint) <= Game.Fighter("Eyebot").AICorrectionCloseEnough);

        // After the detour the Eyebot moves more than 1 unit left in twenty frames, and the block
        // has kept all of the player's hp.
        float x = Game.At("Eyebot").x;
        Game.Play("20 LeftShift");
        Assert.True(Game.At("Eyebot").x < x - 1);
        Assert.Equal(20, Game.Hp("Quanefen"));
    }

    [Fact]
    public void StuckEyebotDetoursToTheWaypoint()
    {
        Game.Load("Intro");
        // Its window's left edge at x 3 holds it back from the player at -4.
        Scenes.Set(Game.Fighter("Eyebot"), "_xMin", -3f);
        bool detoured = false;
        for (int i = 0; i < 100 && !detoured; i++)
        {
            Game.Play("");
            detoured = (bool)Scenes.Get(Ai("Eyebot"), "_correcting");
        }
        Assert.True(detoured);
        // The Eyebot starts its detour while pinned at x 3 and gets past 3.5 within ten frames.
        Assert.Equal(3, Game.At("Eyebot").x, 3);
        Game.Play("10");
        Assert.True(Game.At("Eyebot").x > 3.5f);
    }
}
