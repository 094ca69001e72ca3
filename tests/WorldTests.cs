/*
 * Checks how world objects in Gameplay react to damage, fire and appearing, and how the Loading
 * scene hands over to Gameplay. Each test sets the quest with Quest and triggers objects through
 * commands. It then reads points text, rigidbodies, colliders, spawned clones and QuestManager's
 * counters. Several cases load a second quest to show that kills count only in certain quests.
 */
using UnityEngine;
using Xunit;

public class WorldTests : Scene
{
    static QuestManager QM => QuestManager.instance;

    [Fact]
    public void ExplodeScoresPushesBodiesInItsRadiusAndCountsKillsInQuestsSixAndEleven()
    {
        // In quest 6 the explosion gives 100 points and counts a kill; quest 5 below counts none.
        Quest(6);
        Run("Barrel.explode");
        Assert.Equal("100", Text("Points"));
        Assert.True(Shown("Explosion(Clone)"));
        // The car is pushed toward positive x while the hydrant does not move, and the barrel's
        // collider is turned off.
        Assert.True(Get<Rigidbody>("Car").velocity.x > 0);
        Assert.Equal(0, Get<Rigidbody>("Hydrant").velocity.magnitude);
        Assert.False(Get<BoxCollider>("Barrel").enabled);
        Assert.Equal(1, QM.enemyDead);

        Quest(5);
        Run("Barrel.explode");
        Assert.Equal(0, QM.enemyDead);
    }

    [Fact]
    public void FireExplodesAfterTheBlowTimerUnlessItCanOnlyBurn()
    {
        Quest(0);
        // A barrel that can only burn is still on fire after 4 seconds with no explosion.
        Run("Barrel.canBurnOnly = true", "Barrel.hitbyFire", "wait 4");
        Assert.True(Shown("Fire(Clone)"));
        Assert.False(Shown("Explosion(Clone)"));

        Quest(0);
        // Without that flag the fire lasts until 3 seconds, then the explosion replaces it with
        // sound, and after 10 more seconds the barrel is gone.
        Run("Barrel.hitbyFire", "wait 2.9");
        Assert.True(Shown("Fire(Clone)"));
        Run("wait 0.1");
        Assert.False(Shown("Fire(Clone)"));
        Assert.True(Shown("Explosion(Clone)"));
        Assert.True(Get<AudioSource>("Barrel").isPlaying);
        Run("wait 10");
        Assert.False(Shown("Barrel"));
    }

    [Fact]
    public void PropGainsPointsWithAPopupEachHitAndExplodesAtZero()
    {
        Quest(8);
        // The prop starts at 100 health: a hit of 40 leaves 60 and gives 10 points with a green
        // "+10" popup.
        Run("Hydrant.damage 40");
        Assert.Equal(60, Get<PropHealth>("Hydrant").health);
        Assert.Equal("10", Text("Points"));
        DamagePopupC popup = Get<DamagePopupC>("Popup(Clone)");
        Assert.Equal("+10", popup.damage);
        Assert.Equal(Color.green, popup.fontStyle.normal.textColor);
        // The next 60 brings health to 0, and the total points reach 120.
        Run("Hydrant.damage 60");
        Assert.Equal("120", Text("Points"));
        Assert.True(Shown("Explosion(Clone)"));
        Assert.Equal(1, QM.enemyDead);

        // A prop hit to death counts a kill only in quests 8 and 13.
        Quest(7);
        Run("Hydrant.damage 100");
        Assert.Equal(0, QM.enemyDead);
    }

    [Fact]
    public void CrateScoresWhenItAppearsAndDropsItsColliderTwoSecondsLater()
    {
        Quest(0);
        // Turning the crate on gives 20 points and a "+20" popup; its collider stays on for 1.9
        // seconds and goes off at 2.
        Run("Crate.SetActive true");
        Assert.Equal("20", Text("Points"));
        Assert.Equal("Props", Obj("Crate").tag);
        Assert.Equal("+20", Get<DamagePopupC>("Popup(Clone)").damage);
        Run("wait 1.9");
        Assert.True(Get<BoxCollider>("Crate").enabled);
        Run("wait 0.1");
        Assert.False(Get<BoxCollider>("Crate").enabled);
    }

    [Fact]
    public void BuildingFallsAndCarStopsOnceTheirHealthIsGone()
    {
        Quest(13);
        // Quest 13 counts the fallen building as a kill and the stopped car as a destroyed object;
        // the building is gone after 7 seconds while the car stays.
        Run("Building.Health = 0", "Car.Health = 0");
        Rigidbody body = Get<Rigidbody>("Building");
        Assert.True(body.useGravity && !body.isKinematic);
        Assert.True(Shown("DustStorm"));
        Assert.True(Get<Animator>("Building").enabled);
        Assert.False(Get<BoxCollider>("Building").enabled);
        Assert.True(Get<AudioSource>("PointingTarget").isPlaying);
        Assert.Equal(1, QM.enemyDead);
        Assert.True(Get<DestroyObjectC>("Car").enabled);
        Assert.False(Get<PatrollingAiC>("Car").enabled);
        Assert.Equal(1, QM.objectDestroyed);
        Assert.Equal("100", Text("Points"));
        Run("wait 7");
        Assert.False(Shown("Building"));
        Assert.True(Shown("Car"));

        // Buildings count kills only in quests 6, 8, 11 and 13.
        Quest(7);
        Run("Building.Health = 0");
        Assert.Equal(0, QM.enemyDead);
    }

    [Fact]
    public void FireThrowerShowsAfterItsDelayAndHidesAgain()
    {
        Quest(0);
        // The thrower shows 0.7 seconds after it is enabled and hides 1.5 seconds later.
        Run("FireThrower.enableFireThrow");
        Assert.False(Shown("FireThrower"));
        Run("wait 0.7");
        Assert.True(Shown("FireThrower"));
        Run("wait 1.5");
        Assert.False(Shown("FireThrower"));
    }

    [Fact]
    public void BodyIsThrownAwayFromThePlayerWhenItAppears()
    {
        Quest(0);
        // When the corpse is turned on it moves toward negative x at a speed from 50 to 80, with
        // no vertical speed.
        Run("Corpse.SetActive true");
        Vector3 velocity = Get<Rigidbody>("Corpse").velocity;
        Assert.InRange(-velocity.x, 50, 80);
        Assert.Equal(0, velocity.y);
    }

    [Fact]
    public void BreakerPrintsOnlyBuildingsThatEnterIt()
    {
        Quest(0);
        // Both objects enter, but only the building's name is printed.
        Assert.Equal(new[] { "Building" }, Printed("Breaker.OnTriggerEnter Building", "Breaker.OnTriggerEnter Car"));
    }

    [Fact]
    public void LoadingShowsOneTipFillsTheBarAndOpensGameplayAfterASecond()
    {
        Load("Loading");
        // The tip shown must be one of the component's Tips; after 0.2 seconds the bar is above
        // 0.9 full but the scene has not changed.
        Assert.Contains(Text("Tip"), Get<loading>("Loading").Tips);
        Run("wait 0.2");
        Assert.True(Get<UnityEngine.UI.Image>("LoadingBar").fillAmount > 0.9f);
        Assert.Equal("Loading", SceneName);
        Run("wait 1");
        Assert.Equal("Gameplay", SceneName);
    }
}
