/// <summary>
/// Enumerates five enemy states, from Normal through Dead, as plain values.
/// </summary>
public enum EnemyState
{
    Normal,
    Aware,
    Hurt,
    Attack,
    Dead
}
