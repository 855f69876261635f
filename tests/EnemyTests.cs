/*
 * Drives EnemyAI through its states on an enemy built by the shared fixture and checks three
 * outputs. These are the static move events, recorded in order, the animation calls read back from
 * the log, and the enemy's position. The clock is advanced with Host.Run. The tests probe just
 * before and just after each timed step, such as the zone rearming at one second and the parent's
 * destruction at two.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest
{
    /// <summary>
    /// Holds one word per move event, plus the new speed for speed changes, so a test can compare
    /// the whole sequence as one string.
    /// </summary>
    private readonly List<string> moves = new List<string>();

    public EnemyTests()
    {
        EnemyAI.OnStartMove += obj => moves.Add("start");
        EnemyAI.OnPauseMove += obj => moves.Add("pause");
        EnemyAI.OnChangeSpeed += (obj, speed) => moves.Add("speed " + speed);
        EnemyAI.OnResumeMove += obj => moves.Add("resume");
        EnemyAI.OnStopMove += obj => moves.Add("stop");
    }

    private string LastClip
    {
        // Gives the latest line in which the enemy's Animation starts a clip; Last throws if no
        // such line has been logged.
        get { return Log.Split('\n').Last(l => l.StartsWith("Animation Enemy: CrossFade") || l.StartsWith("Animation Enemy: Play")); }
    }

    /// <summary>
    /// Idle starts and pauses with no speed change; walk and run set speeds 1.5 and 4 before
    /// resuming; alert acts as run and plays the run clip; hit only pauses, with a shorter 0.2
    /// cross-fade.
    /// </summary>
    [Theory]
    [InlineData(EnemyAI.State.idle, "start pause", "CrossFade idle 0.5")]
    [InlineData(EnemyAI.State.walk, "start pause speed 1.5 resume", "CrossFade walk 0.5")]
    [InlineData(EnemyAI.State.run, "start pause speed 4 resume", "CrossFade run 0.5")]
    [InlineData(EnemyAI.State.alert, "start pause speed 4 resume", "CrossFade run 0.5")]
    [InlineData(EnemyAI.State.hit, "pause", "CrossFade hit 0.2")]
    public void ChangeStatePlaysTheClipAndRaisesTheMoveEvents(EnemyAI.State state, string events, string clip)
    {
        EnemyAI ai = Enemy();
        // Setting walk before the first frame makes the enemy start with the walk clip, so each
        // case changes from a known state.
        ai.currentState = EnemyAI.State.walk;
        Host.Run(0.02f);
        Assert.EndsWith("CrossFade walk 0.5", LastClip);
        // Only the events raised by the ChangeState call below are compared.
        moves.Clear();

        ai.ChangeState(state);
        Assert.Equal(events, string.Join(" ", moves));
        Assert.EndsWith(clip, LastClip);
    }

    [Fact]
    public void SeveralVariantsPlayPrefixPlusOneToN()
    {
        EnemyAI ai = Enemy();
        ai.noOfIdleAnimations = 3;
        // The clip name must be the idle prefix plus a number from 1 to the variant count, checked
        // over twenty draws.
        for (int counter = 0; counter < 20; counter++)
        {
            ai.ChangeState(EnemyAI.State.idle);
            Assert.Matches(new Regex("CrossFade idle[123] 0.5$"), LastClip);
        }
    }

    [Fact]
    public void AttackChasesOnTheGroundAndAttacksOncePerApproach()
    {
        EnemyAI ai = Enemy();
        Transform target = Make("Hero").transform;
        target.position = new Vector3(10, 0, 0);
        float damage = 0;
        EnemyAI.OnTargetAttacked += amount => damage = amount;
        ai.ChangeState(EnemyAI.State.attack);
        ai.OnSetTarget(target);
        Host.Run(0.5f);
        Assert.Equal(0f, ai.transform.position.y, 3);
        // Half a second at the run speed of 4 gives 2, if the enemy starts at x 0; y stays on the
        // ground.
        Assert.Equal(2f, ai.transform.position.x, 1);
        Assert.Contains("Enemy turns towards (10.00, 0.00, 0.00)", Log);

        Host.Run(3f);
        // After reaching the target and waiting three more seconds, the enemy has attacked only
        // once.
        Assert.Single(Regex.Matches(Log, "CrossFade attack"));
        // Moving the target away makes the enemy run again within one frame, and on arriving it
        // attacks a second time.
        target.position = new Vector3(30, 0, 0);
        Host.Run(0.02f);
        Assert.EndsWith("CrossFade run 0.5", LastClip);
        Host.Run(7f);
        Assert.Equal(2, Regex.Matches(Log, "CrossFade attack").Count);

        // ApplyDamage takes no argument, yet the event carries 10.
        ai.ApplyDamage();
        Assert.Equal(10f, damage);
    }

    [Fact]
    public void SeaAnimalTakesTheTargetsHeight()
    {
        EnemyAI ai = Enemy();
        ai.isSeaAnimalAttack = true;
        Transform target = Make("Hero").transform;
        target.position = new Vector3(10, 2, 0);
        ai.ChangeState(EnemyAI.State.attack);
        ai.OnSetTarget(target);
        Host.Run(0.1f);
        // A sea animal takes the target's y of 2 rather than staying at 0 as in the previous test.
        Assert.Equal(2f, ai.transform.position.y, 3);
    }

    [Fact]
    public void FlyingIdlesDropsTheTargetAndRearmsTheZoneThenLandingRunsAgain()
    {
        EnemyAI ai = Enemy();
        // Child 8 of the built enemy carries the ActivateAttack zone; it is switched off so its
        // rearming can be seen.
        GameObject zone = ai.transform.GetChild(8).gameObject;
        zone.SetActive(false);
        Transform target = Make("Hero").transform;
        target.position = new Vector3(10, 0, 0);
        ai.ChangeState(EnemyAI.State.attack);
        ai.OnSetTarget(target);
        Host.Run(0.02f);
        // Flying starts only after the chase has begun, so the next frame shows the reaction to
        // take-off.
        GameConstants.isFlying = true;
        Host.Run(0.02f);
        Vector3 stopped = ai.transform.position;

        Assert.Null(ai.target);
        Assert.False(zone.GetComponent<ActivateAttack>().once);
        Assert.EndsWith("CrossFade idle 0.5", LastClip);
        // The zone comes back one second after take-off, not at 0.96 s, and the enemy does not
        // move meanwhile.
        Host.Run(0.96f);
        Assert.False(zone.activeSelf);
        Host.Run(0.04f);
        Assert.True(zone.activeSelf);
        Assert.Equal(stopped.x, ai.transform.position.x);

        GameConstants.isFlying = false;
        // After landing the target must be set again; the enemy then runs and moves on along x.
        ai.OnSetTarget(target);
        Host.Run(0.1f);
        Assert.EndsWith("CrossFade run 0.5", LastClip);
        Assert.True(ai.transform.position.x > stopped.x);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DeathStopsDisablesRaisesAndDestroysTheParentAfterTwoSeconds(bool isHuman)
    {
        EnemyAI ai = Enemy();
        ai.isHuman = isHuman;
        // containMap together with a bl_MiniMapItem makes death remove the enemy from the minimap,
        // which shows in the log.
        ai.containMap = true;
        ai.gameObject.AddComponent<bl_MiniMapItem>();
        List<string> deaths = new List<string>();
        EnemyAI.OnAnimalDeath += pivot => deaths.Add("animal " + (pivot == ai.pivotForFood));
        EnemyAI.OnHumanDied += () => deaths.Add("human");
        EnemyAI.EnemyKilled += () => deaths.Add("killed");
        // One frame runs first, so clearing moves leaves only the events of the death.
        Host.Run(0.02f);
        moves.Clear();
        ai.ChangeState(EnemyAI.State.death);

        Assert.Equal("stop", string.Join(" ", moves));
        Assert.Equal(isHuman ? "human killed" : "animal True killed", string.Join(" ", deaths));
        Assert.False(ai.colliders.activeSelf);
        // Death switches off the BoxCollider on child 10 as well as the colliders object.
        Assert.False(ai.transform.GetChild(10).GetComponent<BoxCollider>().enabled);
        Assert.Contains("removed from the minimap", Log);
        Assert.Contains("Animation Enemy: Stop\nAnimation Enemy: Play death\n", Log);
        GameObject root = ai.transform.parent.gameObject;
        // The parent is destroyed two seconds after death, taking the enemy with it; it still
        // exists at 1.96 s.
        Host.Run(1.96f);
        Assert.True(root);
        Host.Run(0.04f);
        Assert.False(root);
        Assert.False(ai);
    }

    [Fact]
    public void ReduceHealthRaisesEnemyHitWithItsEnemy()
    {
        EnemyAI ai = Enemy();
        EnemyAI hitEnemy = null;
        float hitValue = -1;
        EnemyHealth.OnEnemyHit += (enemy, value) => { hitEnemy = enemy; hitValue = value; };
        // ReduceHealth takes no argument and reports its own EnemyAI with a value of 0.
        ai.GetComponent<EnemyHealth>().ReduceHealth();
        Assert.Same(ai, hitEnemy);
        Assert.Equal(0f, hitValue);
    }
}
