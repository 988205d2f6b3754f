using UnityEngine;
using Xunit;

public class TargetingTests
{
    [Fact]
    public void GetTargetReturnsTheNearestOfTheOtherSideAndWaypointsOnlyWhenAsked()
    {
        Game.Load("Intro");
        PlayerController player = Game.Fighter("Quanefen");
        PlayerController near = Game.Fighter("Eyebot");
        PlayerController far = Game.Fighter("Eyebot 2");
        // Awake, Eyebot 2 registers before Eyebot: the AI bad guys are [far, near].
        far.enabled = true;
        // Two AI good guys, cloned from the Eyebot as the program clones: [first near, second far].
        PlayerController[] allies = new PlayerController[2];
        for (int i = 0; i < 2; i++)
        {
            allies[i] = Object.Instantiate(near.gameObject).GetComponent<PlayerController>();
            Scenes.Set(allies[i], "_isEnemy", false);
            allies[i].transform.position = new Vector3(5 + 2 * i, 0, 0);
        }
        Game.Play("");

        CharacterManager cm = Singleton<CharacterManager>.Instance;
        Assert.Same(near, cm.GetTarget(player));
        Assert.Same(allies[0], cm.GetTarget(near));
        Assert.Same(Game.Fighter("Waypoint"), cm.GetTarget(near, true));

        string printed = Game.Logged(() => cm.Print(player));
        Assert.Equal("Name: Waypoint\nDistance: " + Vector3.Distance(player.transform.position, Game.At("Waypoint")) + "\n",
            printed.Replace("\r", ""));
    }

    [Fact]
    public void AnAIWithNoOneToFightStandsStill()
    {
        Game.Load("Intro");
        // On the player's side, while Eyebot 2 waits, no bad guy is registered.
        Scenes.Set(Game.Fighter("Eyebot"), "_isEnemy", false);
        Vector3 at = Game.At("Eyebot");
        string log = Game.Logged(() => Game.Play("10"));
        Assert.DoesNotContain("Exception", log);
        Assert.Equal(at, Game.At("Eyebot"));
    }
}
