using System;
using UnityEngine;

/// <summary>
/// The player's counterpart of EnemyAttack: a frame-counted attack whose hitboxes are on from
/// initialFrame until endFrame, with recovery until endLagFrame. The player stays in the Attack
/// state while it runs.
/// </summary>
public class WeaponAttack : MonoBehaviour
{
    [Serializable]
    public class Stats // Custo, dano e duração do ataque
    {
        public float staminaUsage, damage;
        public int initialFrame, endFrame, endLagFrame;
    }
    public Stats stats;
    private Collider2D[] hitboxes; // Todos os Collider2D da arma
    /// <summary>
    /// -1 means idle; startAttacking sets it to 0 to begin counting physics steps.
    /// </summary>
    private int _attackCounter = -1;
    private Player _player; // Script do jogador

    public void startAttacking()
    {
        _attackCounter = 0;
        _player.State = PlayerState.Attack;
    }
    private void changeHitboxStatus(bool enable)
    {
        foreach (var hitbox in hitboxes)
        {
            hitbox.enabled = enable;
        }
    }

    #region Unity functions
    private void Awake()
    {
        // The weapon sits under the pivot, the player's first child.
        _player = transform.parent.parent.gameObject.GetComponent<Player>();
        hitboxes = GetComponents<Collider2D>();
    }
    void Start()
    {
        changeHitboxStatus(false);
    }

    private void FixedUpdate()
    {
        if (_attackCounter >= 0)
        {
            changeHitboxStatus(_attackCounter >= stats.initialFrame && _attackCounter < stats.endFrame);
            _attackCounter++;
            if (_attackCounter - 1 >= stats.endLagFrame)
            {
                _attackCounter = -1;
                // Leaves any state that replaced Attack meanwhile, such as Hurt or Dead.
                if (_player.State == PlayerState.Attack) _player.State = PlayerState.Normal;
            }
        }
    }
    #endregion
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            collision.GetComponent<Enemy>().takeDamage(stats.damage);
        }
    }
}
