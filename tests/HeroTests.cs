/*
 * Checks the hero built by Program.Hero and the heist cutscene handler, asserting on fields,
 * static events and the log lines that the engine stubs write. Hero() creates the scene inactive,
 * builds the hero into it and only then activates it, so the hero's components start with every
 * reference in place.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HeroTests : SceneTest
{
    private static HeroControllerExtension Hero()
    {
        GameObject scene = Make("Scene", false);
        HeroControllerExtension hero = Program.Hero(scene);
        scene.SetActive(true);
        return hero;
    }

    [Fact]
    public void DoubleHealthPerkDoublesAndDamageLowersHealthNeverBelowZero()
    {
        PlayerPrefs.SetInt(MyPlayerPrefs.doubleHealth, 1);
        HeroControllerExtension hero = Hero();
        List<float> sent = new List<float>();
        HeroControllerExtension.NormalizedHealthLeft += value => sent.Add(value);
        // With the perk, total health is 200: 50 damage leaves 150, sent as 0.75, and 500 more
        // would go below zero, so 0 is sent.
        hero.ApplyDamage(50);
        hero.ApplyDamage(500);

        Assert.Equal(new[] { 0.75f, 0f }, sent);
        Assert.Equal(0f, hero.healthLeft);
        Assert.Equal(200f, hero.totalHealth);
        Assert.Contains("Animator Hero: SetTrigger hit", Log);
    }

    [Theory]
    [InlineData(4, true)]
    [InlineData(5, false)]
    public void LegColliderIgnoresTheHeroAndTheLevelAndIsOnOnlyOnSomeLevels(int level, bool enabled)
    {
        // Level 4 turns the right-leg collider on and level 5 leaves it off; on either level it
        // ignores the City and Hero colliders.
        GameConstants.currentLevel = level;
        HeroControllerExtension hero = Hero();
        Host.Run(0.02f);
        Assert.Equal(enabled, hero.rightLegCollider.enabled);
        Assert.Contains("IgnoreCollision RightLeg / City\nIgnoreCollision RightLeg / Hero\n", Log);
    }

    [Fact]
    public void AnimationEventsSetTheAnimatorAndRaiseTheirEvents()
    {
        HeroControllerExtension hero = Hero();
        RuntimeAnimatorController afterPickUp = new RuntimeAnimatorController();
        hero.GetComponent<HeroCtrl>().pickUpController = afterPickUp;
        List<string> raised = new List<string>();
        HeroControllerExtension.HasPickedUpPerson += () => raised.Add("picked");
        HeroControllerExtension.SwitchPersons += () => raised.Add("switch");
        HeroControllerExtension.OnLandingEffect += () => raised.Add("landing");
        // pickupAnimHandler clears the pickUp bool and swaps in pickUpController; the other three
        // calls only raise their events, in this order.
        hero.pickupAnimHandler();
        hero.HasPickedUp();
        hero.SwitchPersonInHand();
        hero.HandleLandingEffect();

        Assert.Contains("Animator Hero: SetBool pickUp False", Log);
        Assert.Same(afterPickUp, hero.GetComponent<Animator>().runtimeAnimatorController);
        Assert.Equal(new[] { "picked", "switch", "landing" }, raised);
    }

    [Fact]
    public void HeistCutsceneShowsTheDummiesThenSwapsBackAndShowsTheObjective()
    {
        Program.Sound(Make("Scene"));
        // The heist is created inactive so the handler's fields are set before it starts, since
        // activation plays the cutscene at once.
        GameObject heist = Make("Heist", false);
        HiestHandler handler = heist.AddComponent<HiestHandler>();
        handler.cutSceneCam = Make("Camera", false);
        handler.dummyCriminals = Make("Dummies", false);
        handler.realCriminals = Make("Criminals");
        handler.delayTime = 4;
        int objectives = 0;
        HiestHandler.ShowLevelObjective += () => objectives++;
        heist.SetActive(true);

        Assert.Contains("Play cutScene1", Log);
        Assert.False(handler.realCriminals.activeSelf);
        Assert.True(handler.dummyCriminals.activeSelf && handler.cutSceneCam.activeSelf);
        // After the four-second delay the dummies and camera go off, the real criminals come back,
        // the cutscene stops and the objective is raised once.
        Host.Run(4f);
        Assert.True(handler.realCriminals.activeSelf);
        Assert.False(handler.dummyCriminals.activeSelf || handler.cutSceneCam.activeSelf);
        Assert.Contains("Stop cutScene1", Log);
        Assert.Equal(1, objectives);
    }
}
