/// <summary>
/// Anything a player shot can hurt: enemies and bosses.
/// </summary>
public interface IDamageable
{
    void TakeDamage(float amount);
}
