/*
 * Checks battle mechanics in a running level 1: a weapon's cooldown and side check, the object
 * pool's reuse of released objects, and the spawner's limit and refill. Each test gets a fresh
 * battle from the constructor, moves game time on with Host.Wait and reads state through the
 * game's own components.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the battle rests on: weapons, the pool and the spawners.
/// </summary>
public class BattleRulesTests : GameTest
{
    /// <summary>
    /// Runs before each test, since xUnit builds a new instance per test, so every case starts in a
    /// level 1 scene where the pool and spawners exist.
    /// </summary>
    public BattleRulesTests()
    {
        StartBattle(1);
    }

    [Fact]
    public void WeaponHitsOncePerShootTimeAndSparesItsOwnSide()
    {
        PlayerController player = Get<PlayerController>("Player");
        Bot boss = Get<Bot>("ZombieBoss");
        Weapon weapon = new GameObject("weapon").AddComponent<Weapon>();
        weapon.shootTime = 1f;
        weapon.damage = 10f;

        // Two shots in the same instant land once: with shootTime 1 the second falls inside the
        // cooldown, so health drops by 10, not 20.
        weapon.Shoot(player, boss);
        weapon.Shoot(player, boss);
        Assert.Equal(boss.maxHealth - 10, boss.Health);
        Assert.Contains("text3d ObjectPoolManager/Popup(Clone)/text: 10", Host.Show());
        Host.Wait(1f);
        weapon.Shoot(player, boss);
        Assert.Equal(boss.maxHealth - 20, boss.Health);

        // Each wait clears the cooldown, so the two self-shots test only the side rule: no damage
        // until friendFire is set.
        Host.Wait(1f);
        weapon.Shoot(player, player);
        Assert.Equal(player.maxHealth, player.Health);
        player.friendFire = true;
        Host.Wait(1f);
        weapon.Shoot(player, player);
        Assert.Equal(player.maxHealth - 10, player.Health);
    }

    [Fact]
    public void PoolHandsBackAReleasedObject()
    {
        GameObject first = ObjectPoolManager.Instance.Acquire("Popup");
        ObjectPoolManager.Instance.Release(first);
        Assert.False(first.activeSelf);
        GameObject again = ObjectPoolManager.Instance.Acquire("Popup");
        Assert.Same(first, again);
        Assert.True(again.activeSelf);
        // The reused object is still out, so a further request must give a different instance.
        Assert.NotSame(again, ObjectPoolManager.Instance.Acquire("Popup"));
    }

    [Fact]
    public void SpawnerKeepsToItsMaximumAndCountsDownOnDisposal()
    {
        // No player units, and a leader who holds out: nothing but the spawner changes the count.
        Get<BotController>("PlayerSpawner").maxBots = 0;
        Get<PlayerController>("Player").Health = 1e6f;
        Bot boss = Get<Bot>("ZombieBoss");
        Team zombies = Get<TeamController>("TeamController").teamB;
        // After 9.5 s the zombie team holds three bots besides the boss; 6 s later still only
        // three pooled bots are active, so the spawner stops there.
        Host.Wait(9.5f);
        Assert.Equal(3, zombies.members.Count(m => m != boss));
        Host.Wait(6f);
        Assert.Equal(3, Bots(boss).Count(b => b.gameObject.activeSelf));

        BotCharacter victim = Bots(boss).First();
        victim.GetHit(Get<PlayerController>("Player"), 1000);
        // The dead bot leaves the team about 5 s after the hit, and within 3 s more the spawner
        // fills the gap back to three.
        Host.Wait(5.1f);
        Assert.Equal(2, zombies.members.Count(m => m != boss));
        Host.Wait(3f);
        Assert.Equal(3, zombies.members.Count(m => m != boss));
    }
}
