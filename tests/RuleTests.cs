/*
 * Each test calls Load(1), may place the player with Place, advances play with Run (optionally
 * holding keys), then asserts on state reached through Scenes, the heard set or Find.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that play rests on.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void Kill_FromBehind_WhenThePlayerDoesNotSeeTheEnemy()
    {
        Load(1);
        Place(new Vector3(10, 1, 21.2f), 0);
        Run(5);
        Assert.True(Scenes.enemy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("behind"));
    }

    [Fact]
    public void Fear_WearsOff_AndSnapsToZero()
    {
        Load(1);
        Scenes.player.ActivateFear(1);
        Run(50);
        // After fear is activated and 50 runs pass, fear holds at 3.75 to two decimals; setting
        // 0.3 then reaching exactly 0 shows it snaps rather than creeping toward zero.
        Assert.Equal(3.75f, Scenes.player.fear, 2);
        Scenes.player.fear = 0.3f;
        Run(20);
        Assert.Equal(0, Scenes.player.fear);
    }

    [Fact]
    public void Running_IsCappedAtWalkingSpeedTimesTheMultiplier()
    {
        Load(1);
        Run(60, KeyCode.W, KeyCode.LeftShift);
        // A sprint cap of 9 over a walking speed of 6 gives a multiplier of 1.5, and releasing
        // Shift restores 6 within one run.
        Assert.Equal(9, Scenes.player.currentWalkingSpeed);
        Run(1, KeyCode.W);
        Assert.Equal(6, Scenes.player.currentWalkingSpeed);
    }

    /// <summary>
    /// Rows: repeat at z 13.6 is heard and stays armed; onSight at 12.6 is heard and disarms;
    /// neither at 12.6 is not heard and stays armed.
    /// </summary>
    [Theory]
    [InlineData(true, false, 13.6f, true, true)]
    [InlineData(false, true, 12.6f, true, false)]
    [InlineData(false, false, 12.6f, false, true)]
    public void SoundTrigger_OnceOrRepeat_ByThePlayerOrOnSight(bool repeat, bool onSight, float z, bool heardIt, bool stillArmed)
    {
        Load(1);
        SoundTrigger whisper = Find("Whisper").GetComponent<SoundTrigger>();
        Engine.Set(whisper, "repeat", repeat);
        Engine.Set(whisper, "onSight", onSight);
        Place(new Vector3(0, 1, z));
        Run(2);
        Assert.Equal(heardIt, heard.Contains("whisper"));
        Assert.Equal(stillArmed, whisper.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void FlipTriangle_DropsATrailingPartTriangle_AndCastsLargeUintsToNegative()
    {
        // Five indices hold one full triangle, so 0,1,2 comes back reversed and the leftover 3,4
        // is dropped.
        Assert.Equal(new[] { 2, 1, 0 }, new[] { 0, 1, 2, 3, 4 }.FlipTriangle());
        // uint.MaxValue cast to int is -1, which lands last after the reversal.
        Assert.Equal(new[] { 2, 1, -1 }, new uint[] { uint.MaxValue, 1, 2 }.FlipTriangle());
    }
}
