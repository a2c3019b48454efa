using System;
using UnityEngine;

/// <summary>
/// Runs a frame-counted attack: windup until initialFrame, hitboxes on until endFrame, recovery
/// until endLagFrame.
/// </summary>
public class EnemyAttack : MonoBehaviour
{
    [Serializable]
    public class Duration // Variável de duração do ataque, usada em fixedUpdate para habilitas e desabilitar hitboxes.
    {
        public int initialFrame, endFrame, endLagFrame;
    }
    public Duration duration; // Uso de duração do ataque
    public float damage; // Dano do ataque
    private Collider2D[] hitboxes; // Use GetComponents ao inicio do jogo para carregar variável
    /// <summary>
    /// -1 means idle; startAttacking sets it to 0 to begin counting physics steps.
    /// </summary>
    private int _attackCounter = -1; // Contador de frames
    private Enemy _enemy; // Script do inimigo
    private Vector2 _direction; // Direção do inimigo
    public Vector2 Direction { get => _direction; set => _direction = value; }  // Getter da direção


    public void startAttacking()
    {
        _attackCounter = 0;
    }
    private void changeHitboxStatus(bool enable) // Gerencia as hitboxes 
    {
        foreach (var hitbox in hitboxes)
        {
            hitbox.enabled = enable;
        }
    }


    #region Unity functions
    private void Awake()
    {
        // Teste que colocava para mensagem de "log" caso as váriáveis de duração não fazem sentido
        if ((duration.initialFrame >= duration.endFrame || duration.initialFrame >= duration.endLagFrame || duration.endFrame >= duration.endLagFrame) || duration.initialFrame == 0 || duration.endFrame == 0 || duration.endLagFrame == 0)
        {
            Debug.LogError("Some frame value defined in the attack configuration is incompatible with the other ones", this);
        }
        // Must sit as a child of an object with Enemy, since direction and state are read from the
        // parent.
        _enemy = transform.parent.gameObject.GetComponent<Enemy>();
        // Every Collider2D on this object counts as a hitbox and is switched together.
        hitboxes = GetComponents<Collider2D>();
        
    }
    void Start()
    {
        changeHitboxStatus(false);
    }

    private void FixedUpdate()
    {
        _direction = _enemy.Direction;

        if (_attackCounter >= 0)
        {
            switch (_attackCounter) 
            {
                case var value when (value >= 0 && value < duration.initialFrame):
                    break;
                case var value when (value >= duration.initialFrame && value < duration.endFrame):
                    changeHitboxStatus(true);
                    break;
                case var value when (value >= duration.endFrame && value < duration.endLagFrame):
                    changeHitboxStatus(false);
                    break;
            }
            _attackCounter++;
            // With endLagFrame 20 the last counted step is 20, so the attack lasts 21 fixed steps
            // before resetting to Aware.
            if (_attackCounter - 1 >= duration.endLagFrame) // Quando o contador ultrapassa as variáveis de duração, o contador volta pra -1 (Resetando ele), o estado do inimigo (_enemy) volta a se tornar "Aware" (Assim ele retornar a andar em toda as direções)
            {
                _attackCounter = -1;
                if (_enemy.State == EnemyState.Attack) _enemy.State = EnemyState.Aware;
            }
            if (_attackCounter - 1 > duration.endLagFrame) // Serve para bugs e caso o endLagFrame esteja errado
            {
                Debug.LogWarning("Something weird is happen");
            }
        }

    }
    #endregion
    private void OnTriggerEnter2D(Collider2D collision) // Caso o jogador esteja no range do ataque, manda os parametros para a função de dano do script do jogador.
    {
        if (collision.gameObject.tag == "Player" && collision.gameObject.layer == 0)
        {
            collision.gameObject.GetComponent<Player>().takeDamage(damage, Direction);
        }
    }
}
