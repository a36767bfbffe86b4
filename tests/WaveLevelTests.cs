using UnityEngine;
using Xunit;

public class WaveLevelTests : GameTest
{
    [Fact]
    public void AWaveSpawnsAFishThatTheHeldShipShootsDownAndItsWorthIsPaid()
    {
        var save = Scenes.PersistentManagers();
        Scenes.Camera();
        var ship = Scenes.Ship();
        Scenes.HealthPickup();
        var menu = Scenes.Menu();
        var waves = new GameObject("WaveManager").AddComponent<WaveManager>();
        var spawn = waves.gameObject.AddComponent<SpawnMethodUniformRandom>();
        spawn.enemyPref = Scenes.FlyingFish().gameObject;
        spawn.spawnNumber = 1;
        spawn.spawnRangeBottomLeft = new Vector2(4, -1);
        spawn.spawnRangeUpRight = new Vector2(6, 1);
        waves.waves.Add(new WaveManager.Wave { waveLength = 60, spawnMethods = { spawn } });

        Host.StepSeconds(4.1f);
        var fish = waves.MaxEnemies["FlyingFish"][0].GetComponent<FlyingFishFighter>();
        Mouse(ship.transform.position);
        Host.Step();
        Assert.True(ship.GetComponent<ShipMovement>().touchingShip);

        Assert.True(Host.StepUntil(() =>
        {
            if (fish) Mouse(new Vector3(-5, fish.transform.position.y));
            return !fish;
        }, 60 * 20));
        Assert.True(fish.health <= 0);
        Assert.Equal(110, save.Currency);
        Assert.Equal(10, menu.currencySumThisRun);
        Assert.Empty(waves.MaxEnemies["FlyingFish"]);
        Assert.Empty(Host.Errors);
    }
}
