using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chases the player once within awareness range, hands attacks to the child EnemyAttack and deals
/// contact damage on touch.
/// </summary>
public class Enemy : MonoBehaviour
{
    public float hp = 10.0f; // Vida do monstro, o jogador deve derrotar o monstro diminuindo esse número para 0 ou menos
    public float speed = 3; // Velocidade do monstro, usar em move
    public float contactDamage = 10.0f; // Dano do monstro, usar em OnCollisionEnter2D
    public bool debug;
    public int hurtDuration = 30; // Duração de quando o inimigo leva dano
    public Awareness awareness;
    public float attackRadius; // Ativa quando player entra nessa área, inicia o ataque
    public float yOffset;
    [SerializeField] private GameObject _player; // Referência do personagem do jogador
    private Player _playerController; // Script do jogador
    private EnemyAttack _attackScr; // Ataque do inimigo
    private Animator _anim; // Animações do monstro
    [SerializeField] private EnemyState _state; // Estado atual do monstro
    private Vector3 _direction = new(); // Direção que o player está em relação ao inimigo
    [SerializeField] private AudioClip _HitAudio;
    private AudioSource _audioSource;
    #region Getters
    public Animator Anim { get => _anim; set => _anim = value; }
    public EnemyState State { get => _state; set => _state = value; }
    public Vector3 Direction { get => _direction; set => _direction = value; }
    #endregion

    public void takeDamage(float amount)
    {
        // Hurt acts as an invulnerability window, so hits landing during it are ignored entirely,
        // as are hits on a dying enemy.
        if (_state == EnemyState.Hurt || _state == EnemyState.Dead) return;
        hp -= amount;
        if (hp <= 0)
        {
            // Clamped so hp never stays negative; the enemy stays Dead until it is destroyed.
            hp = 0;
            _state = EnemyState.Dead;
            enemyDead();
            return;
        }

        _state = EnemyState.Hurt;
        StartCoroutine(canTakeDamageAgain());
    }

    IEnumerator canTakeDamageAgain()
    {
        // hurtDuration is a count of frames converted through the current frame time, e.g. 30
        // frames at 0.02 s is 0.6 s, so the real length varies with frame rate.
        yield return new WaitForSeconds(hurtDuration * Time.deltaTime);
        // Only returns to Aware if nothing else changed the state while waiting.
        if (_state == EnemyState.Hurt) _state = EnemyState.Aware;
        StopCoroutine(canTakeDamageAgain());
    }
    private void enemyDead()
    {
        StartCoroutine(deadAnimation());
    }

    IEnumerator deadAnimation()
    {
        // The object is destroyed one second later, so the death animation must fit in that time.
        Anim.SetBool("Dead", true);
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
        StopCoroutine(deadAnimation());
    }

    /// <summary>
    /// Exactly one animator flag is true per state; Aware and Normal share the Free animation.
    /// </summary>
    void changeAnimatorValues()
    {
        switch (_state)
        {
            case EnemyState.Attack:
                Anim.SetBool("Attack", true);
                Anim.SetBool("Dead", false);
                Anim.SetBool("Hurt", false);
                Anim.SetBool("Free", false);
                break;
            case EnemyState.Dead:
                Anim.SetBool("Attack", false);
                Anim.SetBool("Dead", true);
                Anim.SetBool("Hurt", false);
                Anim.SetBool("Free", false);
                break;
            case EnemyState.Hurt:
                Anim.SetBool("Attack", false);
                Anim.SetBool("Dead", false);
                Anim.SetBool("Hurt", true);
                Anim.SetBool("Free", false);
                break;
            case EnemyState.Normal:
                Anim.SetBool("Attack", false);
                Anim.SetBool("Dead", false);
                Anim.SetBool("Hurt", false);
                Anim.SetBool("Free", true);
                break;
            case EnemyState.Aware:
                Anim.SetBool("Attack", false);
                Anim.SetBool("Dead", false);
                Anim.SetBool("Hurt", false);
                Anim.SetBool("Free", true);
                break;
        }  
    }

    void move()
    {
        // _direction is normalized, so speed is in world units per second.
        transform.position += speed * Time.deltaTime * _direction;
        Anim.SetFloat("speed", speed);
    }
    void rotateAttack(Vector2 movement) // Biblioteca de movimentos e rotação de ataque dos monstros
    {

        GameObject attackSprite = transform.GetChild(0).gameObject;
        gameObject.GetComponent<SpriteRenderer>().flipX = false;
        // Flips only for a mostly-left direction, leaving diagonals and vertical moves unflipped.
        if (movement.x < -0.7f && movement.y > -0.7f && movement.y < 0.7f) // Só mexi colocar os desvios para não ter bug nas rotações e desenhos do inimigo
        {
            gameObject.GetComponent<SpriteRenderer>().flipX = true;
        }
        float angle = Mathf.Atan2(movement.y, movement.x) * Mathf.Rad2Deg;
        // The +90 degrees offsets the attack sprite so its default orientation lines up with the
        // atan2 angle, which is measured from the +x axis.
        attackSprite.transform.SetPositionAndRotation(attackSprite.transform.position, Quaternion.Euler(0, 0, angle + 90));

        // A zero vector keeps the last facing values so the idle animation doesn't snap to a
        // default direction.
        if (movement.x != 0 || movement.y != 0)
        {
            Anim.SetFloat("moveHorizontal", movement.x);
            Anim.SetFloat("moveVertical", movement.y);
        }
    }

    void setState() // Gerenciamento de estados do monstro
    {
        if (_state != EnemyState.Hurt && _state != EnemyState.Dead)
        {
            float distance = Vector2.Distance(transform.position, _player.transform.position);
            // && binds tighter than ||, so the walking radius applies whatever the player state is
            // and the running radius only adds range while running.
            if (_playerController.State == PlayerState.Run && distance <= awareness.whenRunning || distance <= awareness.whenWalking) // Muda dependendo se o jogador está andando ou correndo, o inimigo possui 2 valores que mudam de acordo, isso dá a possibilidade de alguns monstros reagirem de acordo com o estado do jogador, se de forma calma ou mais facilmente por perceber o jogador correndo perto.
            {
                // An attack in progress is not interrupted; EnemyAttack sets the state back to
                // Aware when it ends.
                if (_state != EnemyState.Attack)
                {
                    _state = EnemyState.Aware; // Inicia o aggro
                    if (distance <= attackRadius) // Se o jogador entrar no perimetro circular na frente do monstro ele vai começar a atacar
                    {
                        _state = EnemyState.Attack; // Inicia o ataque
                        _attackScr.startAttacking(); // Ver função em EnemyAttack
                    }
                }
            }
            // Checked even during an attack, so moving beyond giveUp cancels the aggro state but
            // not the attack counter already running.
            if (distance > awareness.giveUp) // Se a distância entre o jogador e o inimigo for maior que o permitido durante o estado de "aware" ou "attacking", o inimigo volta pro estado "Normal"
            {
                _state = EnemyState.Normal;
                _anim.SetFloat("speed", 0);
            }
        }
    }
    #region Unity functions
    private void Awake()
    {
        // Done in Awake because _player is assigned in the inspector and the child attack must
        // exist as child 0.
        _playerController = _player.GetComponent<Player>();
        _attackScr = transform.GetChild(0).GetComponent<EnemyAttack>();
    }
    void Start()
    {

        _anim = GetComponent<Animator>();
        _audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        changeAnimatorValues();

    }

    private void FixedUpdate()
    {
        // Computed every physics step before setState, so the attack script reads this frame's
        // direction.
        _direction = (_player.transform.position - transform.position).normalized; // Direção que o jogador esta em relação a direção do inimigo, uso em move para a movimentação do inimigo
        if (_state != EnemyState.Attack)
        {
            rotateAttack(_direction);
        }
        setState();

        if (_state == EnemyState.Aware)
        {
            move();
        }
    }
    #endregion
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Layer 0 separates the player's body from its attack colliders that share the Player tag.
        if (collision.gameObject.tag == "Player" && collision.gameObject.layer == 0) // O jogador também esta na layer 0 então por questão de desempenho assim o jogo reconhece apenas o corpo do player e ignora as atacks dele com a tag Player
        {
            collision.gameObject.GetComponent<Player>().takeDamage(contactDamage, Direction); // enviando o dano do inimigo como parametro na função TakeDamage do jogador
        }
    }
    [System.Serializable]
    public class Awareness // Gerencia quando o inimigo começa a correr atrás do jogador ou quando para de correr atrás dele
    {
        public float whenWalking; // Quando o jogador esta andando
        public float whenRunning; // Quando o jogador esta correndo
        public float giveUp; // Quando o jogador se afastar demais na área de alerta do inimigo, ele atinge sua distância máxima que o inimigo consegue correr atrás do jogador
    }

    

}
