using UnityEngine;
using Xunit;

public class WaveLevelTests : GameTest
{
    [Fact]
    public void AWaveSpawnsAFishThatTheHeldShipShootsDownAndItsWorthIsPaid()
    {
        var ship = Level();
        var waves = new GameObject("WaveManager").AddComponent<WaveManager>();
        var spawn = waves.gameObject.AddComponent<SpawnMethodUniformRandom>();
        spawn.enemyPref = Scenes.FlyingFish().gameObject;
        spawn.spawnNumber = 1;
        spawn.spawnRangeBottomLeft = new Vector2(4, -1);
        spawn.spawnRangeUpRight = new Vector2(6, 1);
        waves.waves.Add(new WaveManager.Wave { waveLength = 60, spawnMethods = { spawn } });

        Grab(ship);
        var fish = waves.MaxEnemies["FlyingFish"][0].GetComponent<FlyingFishFighter>();
        Assert.True(ship.GetComponent<ShipMovement>().touchingShip);

        Assert.True(Host.StepUntil(() =>
        {
            if (fish) Mouse(new Vector3(-5, fish.transform.position.y));
            return !fish;
        }, 60 * 20));
        Assert.True(fish.health <= 0);
        Assert.Equal(110, GameSaveManager.Instance.Currency);
        Assert.Equal(10, InGameMenu.Instance.currencySumThisRun);
        Assert.Empty(waves.MaxEnemies["FlyingFish"]);
        Assert.Empty(Host.Errors);
    }
}
