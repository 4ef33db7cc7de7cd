/*
 * Checks the world's ambient behaviour: target icons, timed spawns, rain, fire, hit boxes, dropped
 * items, ground leaning, ragdolls, food clips, held poses and rewards. Each test sets up a scene
 * with Game, feeds Run a list of step strings (tap, go, key, wait), and then asserts on what is
 * shown, on component fields and on transforms. The timings in the assertions depend only on the
 * seconds passed to the wait steps, so they bound when each effect must start and end.
 */
using UnityEngine;
using Xunit;

public class AmbientTests : Play
{
    [Fact]
    public void TappingAnEnemyTogglesItsTargetIconThatFacesTheCamera()
    {
        Game(3);
        // The short wait after the tap lets the game run briefly before the icon's facing is
        // checked.
        Run("tap Boar", "wait 0.02");
        Assert.True(Get<EnemyTarget>("Boar").ActiveTarget && Shown("BoarTarget"));
        Transform icon = GameObject.Find("BoarTarget").transform;
        Vector3 toCamera = (Camera.main.transform.position - icon.position).normalized;
        // A dot product above 0.999 keeps the icon's forward within about 2.6 degrees of the
        // direction to the camera, since the arccosine of 0.999 is about 2.56 degrees.
        Assert.True(Vector3.Dot(icon.forward, toCamera) > 0.999f);
        Run("tap Boar");
        Assert.False(Shown("BoarTarget"));
    }

    [Fact]
    public void EnemiesAppearOneByOne()
    {
        Game(3);
        Run("wait 5");
        // At 5 s the first pup must be out and the second not yet. By 10 s the second must be out
        // too.
        Assert.True(Shown("Pup1") && !Shown("Pup2"));
        Run("wait 5");
        Assert.True(Shown("Pup2"));
    }

    [Fact]
    public void RainComesAndGoes()
    {
        Game(3);
        // Rain must begin between 59.9 s and 60.1 s, and it must be gone 25 s later.
        Run("wait 59.9");
        Assert.False(Shown("RainDrops"));
        Run("wait 0.2");
        Assert.True(Shown("RainDrops"));
        Run("wait 25");
        Assert.False(Shown("RainDrops"));
    }

    [Fact]
    public void FireCatchesOnABurnableThenBurnsOutLeavingItsAsh()
    {
        Game(37);
        Run("go Haystack", "tap Special1", "wait 1.1");
        Assert.True(Shown("Flames(Clone)"));
        // Once the haystack catches fire, its box must stop being a trigger. After 10 more seconds
        // the flames are gone and the ash must sit at the root of the hierarchy.
        Assert.False(Get<BoxCollider>("Haystack").isTrigger);
        Run("wait 10");
        Assert.False(Shown("Flames(Clone)"));
        Assert.Null(GameObject.Find("Ash").transform.parent);
    }

    [Fact]
    public void TheAttackHitBoxIsCleanedUpAfterItsDuration()
    {
        Game(3);
        // The claw hit box must exist 0.7 s after K and be gone by 1.0 s.
        Run("key K", "wait 0.7");
        Assert.True(Shown("Claw(Clone)"));
        Run("wait 0.3");
        Assert.False(Shown("Claw(Clone)"));
    }

    [Fact]
    public void ADroppedItemSettlesOnTheGroundAndPickingHidesItsUiCollider()
    {
        Game(3);
        Run("wait 3.5");
        Assert.True(Get<Rigidbody>("Bone").isKinematic);
        // After 3.5 s the bone must be kinematic, with its height between -0.05 and 0.
        Assert.InRange(GameObject.Find("Bone").transform.position.y, -0.05f, 0);
        Run("tap BoneTap");
        Assert.False(Shown("BoneTap"));
    }

    [Fact]
    public void ACreatureLeansToTheGroundBelowIt()
    {
        Game(3);
        Transform lizard = GameObject.Find("Lizard").transform;
        // An up.y below 0.9 means a tilt of more than about 26 degrees. After 2 s, up.y above
        // 0.999 means the lizard is within about 2.6 degrees of upright.
        Assert.True(lizard.up.y < 0.9f);
        Run("wait 2");
        Assert.True(lizard.up.y > 0.999f);
    }

    [Fact]
    public void ADeadBodyBecomesARagdollForAWhile()
    {
        Game(3);
        Assert.False(Shown("DeadWolf"));
        Assert.True(Shown("WolfRagdoll(Clone)"));
        Run("wait 5");
        Assert.False(Shown("WolfRagdoll(Clone)"));
    }

    [Fact]
    public void FoodPlaysItsClipWhenTheAnimalComesInTheFirstQuestOnly()
    {
        Game(3);
        // The same step runs in quest 3, where Hay must play nothing, and then in quest 0, where
        // it must play Kang|IdleB.
        Run("go Hay");
        Assert.Null(Get<Animation>("Hay").clip);
        Game(0);
        Run("go Hay");
        Assert.Equal("Kang|IdleB", Get<Animation>("Hay").clip);
    }

    [Fact]
    public void ACreatureIsHeldInItsPose()
    {
        Game(3);
        // The animator is forced into another state, and after a brief run the game must have put
        // it back in Rex|Stand1B1.
        Get<Animator>("Rex").Play("Rex|Run");
        Run("wait 0.02");
        Assert.Equal("Rex|Stand1B1", Get<Animator>("Rex").state);
    }

    [Fact]
    public void AUseableGivesTheRewardsItIsSetFor()
    {
        Game(3);
        GainExp rewards = Get<GainExp>("Sticks");
        // These fields are set before the gathering, so the asserted totals of 7 exp and 3 score
        // come from them rather than from the scene's values.
        rewards.Exp = 7;
        rewards.points = 3;
        Run("go Sticks", "key P", "wait 2");
        Assert.Equal(7, Quests.currentExp);
        Assert.Equal(3, Quests.currentScore);
    }
}
