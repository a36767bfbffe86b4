/*
 * A buff that raises the damage of an enemy or enemy bullet, and the enemy's health, for as long
 * as it is attached, then takes the increase back off when it ends. Only one such buff can be on
 * an object at a time.
 */
using UnityEngine;

public class BuffEnemyDamgeAndHP : BuffBasic
{

    public int damageToIncrease = 1;
    public int healthToIncrease = 1;
    private EnemyBullet bullet;
    private Enemy enemy;

    public override bool CheckBuffApplicable(GameObject obj)
    {
        // GetComponentInChildren also checks obj itself, so an existing buff already parented to
        // the target blocks a second one.
        BuffEnemyDamgeAndHP childBuff = obj.GetComponentInChildren<BuffEnemyDamgeAndHP>();
        Enemy enemy = obj.GetComponent<Enemy>();
        EnemyBullet bullet = obj.GetComponent<EnemyBullet>();
        // Should not contain the same buff as this one and be either Enemy or EnemyBullet.
        if (childBuff != null || (enemy == null && bullet == null))
            return false;
        return true;
    }

    protected override void OnBuffStart()
    {
        // The components are cached here so that OnBuffEnd reverts the same objects it changed.
        enemy = affectedObject.GetComponent<Enemy>();
        bullet = affectedObject.GetComponent<EnemyBullet>();

        if (bullet)
        {
            bullet.damage += damageToIncrease;
        }
        if (enemy)
        {
            enemy.damage += damageToIncrease;
            enemy.health += healthToIncrease;
        }
    }

    protected override void OnBuffEnd()
    {
        if (bullet)
        {
            bullet.damage -= damageToIncrease;
        }
        if (enemy)
        {
            enemy.damage -= damageToIncrease;
            // Health is lowered only when it stays positive; with health 1 and an increase of 1 it
            // stays at 1, so removing the buff never takes the last hit point.
            if (enemy.health > healthToIncrease)
                enemy.health -= healthToIncrease;
        }
    }
}
