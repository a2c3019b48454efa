/*
 * Drives the player character. Each physics step it reads movement, run and attack input, moves
 * the Rigidbody2D directly, and drains or refills stamina. Each frame it syncs Animator flags to a
 * single PlayerState and burns down the torch's light radius. That one state field is written by
 * input callbacks, coroutines, animation events and trigger handlers, and most logic branches on
 * it: Hurt blocks further damage, Tired slows movement and blocks attacks, and CutScene or Dead
 * stop FixedUpdate entirely. HP, stamina and relight counts are pushed to UIManagerGame.instance,
 * which must exist before any of them change. Touching the child starts a cutscene; its end
 * (EndPlayerCutScene) switches on the child states, and reaching the end area with the child hands
 * control to the end-game UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Rendering.Universal;

public enum PlayerState
{
    Normal,
    CutScene,
    LightUp,
    Hurt,
    Dead,
    Attack,
    Tired,
    Run,
    ChildIdle,
    ChildLightUp,
    ChildWalk
}

public class Player : MonoBehaviour
{
    /// <summary>
    /// Gates both the once-per-second light decay and relighting with K; cutscenes switch it off
    /// and EndPlayerCutScene switches it back on.
    /// </summary>
    [SerializeField] private bool _ActiveLightUpSystem = false;
    [SerializeField] private Light2D _torch;
    /// <summary>
    /// Upper bound for relighting; _lighting is written straight into the torch's
    /// pointLightOuterRadius, so these values are radii.
    /// </summary>
    [SerializeField] private float _lightingMax = 4.5f;
    //1 representa o tamanho da iluminação
    [SerializeField] private float _lighting = 4.5f;// valor de iluminaçao na lanterna
    //Isso equivale a 1 segundo, ou seja, 0,06 por segundo (60hz), perderá luz em 1 minuto
    private float _amountReduce = 0.06f;// valor da perda oleo da lanterna
    //Em continuar esse novo teste subirá 2 em 2 segundos
    private float _amountIngnite = 2f;// valor que a lanterna sobe a cada acender
    //Quantos usos
    private int _timesToIngnite = 4;// quatid de vezes que pode ascendar
    /// <summary>
    /// Set once the light-death UI has been triggered (by a dark torch, the boss hands or zero HP),
    /// so that trigger fires only once.
    /// </summary>
    private bool _isDeadByLight = false;
    /// <summary>
    /// Frame-time accumulator; each whole second it gathers triggers one LightingReduce.
    /// </summary>
    private float elapsedLightUp = 0f;

    [SerializeField] private GameObject _playerCutScene;
    [SerializeField] GameObject[] _enemies;
    [SerializeField] private PlayerEfxs _playerAudio;

    //-----------------------------
    [System.Serializable]
    public class Hp
    {
        public float value = 0.0f;
        public float max = 100.0f;
    }

    [System.Serializable]
    public class Stamina
    {
        public float value = 10.0f;
        public float max = 10.0f;
        public float normalRecoverRate = 0.1f;
        public float tiredRecoverRate = 0.07f;
        public float runLoss = 0.1f;

    }

    [System.Serializable]
    public class Speed
    {
        public float normalSpeed = 5.0f;
        public float tiredSpeed = 2.0f;
        public float runSpeed = 7.0f;
    }

    public Hp hp;
    public Stamina stamina;
    public Speed speed;

    public GameObject activeWeapon;
    /// <summary>
    /// Counted in frames; canTakeDamageAgain turns it into seconds by multiplying with deltaTime.
    /// </summary>
    public int hurtDuration = 30;
    public int hurtBackModifier = 0;

    public bool showHitbox;

    //----------------------------

    private Rigidbody2D _rigd2D;
    private BoxCollider2D _boxCollider;
    private Animator _anim;
    private InputMaster _inputs;
    [SerializeField] private PlayerState state = PlayerState.Normal;
    private PlayerState lastState;
    /// <summary>
    /// Tracks exhaustion apart from state, so a player hurt while tired returns to Tired rather
    /// than Normal; only recoverStamina clears it, once stamina passes max.
    /// </summary>
    private bool _tired = false;
    private SpriteRenderer _spriteRender;
    /// <summary>
    /// The player's first child; rotateWeapon turns it to point the weapon in the facing direction.
    /// </summary>
    private GameObject _weaponObject;
    private int _defaultWeaponIndex = 0;
    private float _moveHorizontal;
    private float _moveVertical;

    /// <summary>
    /// Set by EndPlayerCutScene; while true, FixedUpdate maps Normal and Run to the child states,
    /// and the EndGamePlace trigger is armed.
    /// </summary>
    [SerializeField] private bool hasChild = false;

    public Animator Anim { get => _anim; set => _anim = value; }
    public InputMaster Inputs { get => _inputs; set => _inputs = value; }
    public PlayerState State { get => state; set => state = value; }

    [SerializeField] private WeaponsScriptableObjects _equipedWeapon;
    [SerializeField] private GameObject _DropWeapons;

    [SerializeField] private int _weaponDurability;

    /// <summary>
    /// Toggles only the movement, attack and run actions; other InputMaster actions, and the K
    /// relight key read through the legacy Input class, are unaffected.
    /// </summary>
    public void lockMovesetInput(bool locked)
    {
        if (locked)
        {
            Inputs.Player.Movement.Disable();
            Inputs.Player.Attack.Disable();
            Inputs.Player.Run.Disable();
        }
        else
        {
            Inputs.Player.Movement.Enable();
            Inputs.Player.Attack.Enable();
            Inputs.Player.Run.Enable();
        }
    }

    /// <summary>
    /// Hurt works as an invulnerability window, so hits landing during it are dropped. Example:
    /// with hp 100, a 30 hit leaves 70 and enters Hurt, while a 120 hit clamps to 0 and enters
    /// Dead.
    /// </summary>
    public void takeDamage(float amount, Vector2 direction)
    {
        if (state == PlayerState.Hurt)
        {
            return;
        }
        else if (state == PlayerState.Dead)
        {
            return;
        }

        //------------ try player take throw
        _playerAudio.PlayHitAudio();
        //------------

        hp.value -= amount;
        if (hp.value <= 0)
        {
            // A death by HP reuses the light-death UI trigger and sets _isDeadByLight, so a later
            // dark torch cannot trigger it again. The dead panel itself comes from PlayerDead, not
            // from here.
            state = PlayerState.Dead;
            hp.value = 0;
            UIManagerGame.instance.RefreshHpUI();
            _anim.SetTrigger("IsDead");
            _isDeadByLight = true;
            UIManagerGame.instance.LightDeadUI();
        }
        else
        {
            state = PlayerState.Hurt;
            UIManagerGame.instance.RefreshHpUI();
            // Starts the timer that lets the player leave Hurt again.
            StartCoroutine(canTakeDamageAgain());
        }

    }

    private IEnumerator canTakeDamageAgain()
    {
        // With hurtDuration 30 and a 60 Hz frame (deltaTime about 0.0167), this waits about 0.5 s,
        // so the window scales with the frame time at the moment of the hit.
        yield return new WaitForSeconds(hurtDuration * Time.deltaTime);
        // Only leaves Hurt if nothing else, such as death or a cutscene, changed the state during
        // the wait.
        if (state == PlayerState.Hurt)
        {
            state = PlayerState.Normal;
            if (_tired)
            {
                state = PlayerState.Tired;
            }
        }
        // Clears any velocity left from the hit, since movement itself is applied through position
        // rather than velocity.
        _rigd2D.velocity = new Vector2(0, 0);
        StopCoroutine(canTakeDamageAgain());
    }

    /// <summary>
    /// Marks death and shows the dead panel after a fixed one-second delay.
    /// </summary>
    public void PlayerDead()
    {
        state = PlayerState.Dead;
        StartCoroutine(WaitDeadAnimEnd());
    }

    private void HandleLightUp()
    {
        if (_ActiveLightUpSystem && state != PlayerState.Dead)
        {
            // Accumulates frame time. Example: 0.98 plus a 0.05 frame gives 1.03, which triggers
            // one reduction and keeps 0.03 for the next second.
            elapsedLightUp += Time.deltaTime;
            if (elapsedLightUp >= 1.0f)
            {
                elapsedLightUp = elapsedLightUp % 1.0f;
                LightingReduce();
            }

            // Blocked while a relight animation is playing, so the matching animation event can
            // return the state before another use.
            if (Input.GetKeyDown(KeyCode.K) && _timesToIngnite > 0 && state!= PlayerState.LightUp && state != PlayerState.ChildLightUp)
            {
                _timesToIngnite--;
                UIManagerGame.instance.RefreshTimesToIngnite( _timesToIngnite);
                InginiteTorch();
            }
        }
    }

    private void InginiteTorch()
    {
        // Plays the adult or the child relight animation; EndAnimLightUp or EndAnimLightUpHasChild
        // later restores the matching idle state.
        if (!hasChild)
        {
            _anim.SetTrigger("LightUp");
            state = PlayerState.LightUp;
        }
        else
        {
            _anim.SetTrigger("ChildLightUp");
            state = PlayerState.ChildLightUp;
        }
        _playerAudio.PlayTorchRechargAudio();
        // Adds the fixed amount and clamps it. Example: 3.0 plus 2 gives 5.0, which is clamped to
        // 4.5.
        _lighting += _amountIngnite;
        if (_lighting >= _lightingMax)
        {
            _lighting = _lightingMax;
        }
        _torch.pointLightOuterRadius = _lighting;
    }

    private void LightingReduce()
    {
        // One step per second. From 4.5, losing 0.06 per second reaches the threshold of 1 after
        // about 59 seconds.
        _lighting -= _amountReduce;
        _torch.pointLightOuterRadius = _lighting;
        // A radius of 1 or less counts as the torch going out; the guard keeps the UI trigger to a
        // single firing.
        if (_lighting <= 1 && !_isDeadByLight)
        {
            _isDeadByLight = true;
            UIManagerGame.instance.LightDeadUI();
        }
    }

    //EVENTOS DAS ANIMAÇÕES
    public void EndAnimLightUp()
    {
        // Ends the adult relight by returning to Normal.
        state = PlayerState.Normal;
    }
    public void EndAnimLightUpHasChild()
    {
        // Ends the child relight by returning to ChildIdle.
        state = PlayerState.ChildIdle;
    }
    //FIM EVENTO DAS ANIMAÇÕES

    private IEnumerator WaitDeadAnimEnd()
    {
        // Fixed one-second delay before the dead panel appears.
        yield return new WaitForSeconds(1.0f);
        UIManagerGame.instance.DeadUI();
    }

    private Vector2 move()
    {
        // Normalizing keeps diagonals from moving faster. Example: input (1, 1) becomes about
        // (0.707, 0.707).
        Vector2 movement = Inputs.Player.Movement.ReadValue<Vector2>();
        movement.Normalize();
        _moveHorizontal = movement.x;
        _moveVertical = movement.y;
        Vector2 _position = new Vector2(0, 0);

        // Only Normal, ChildIdle, ChildWalk, Tired and Run produce movement. Any other state leaves
        // _position at zero, which freezes the player.
        if (state == PlayerState.Normal || state == PlayerState.ChildIdle || state == PlayerState.ChildWalk)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step. At a 0.02 s step, normal speed
            // 5 moves 0.1 units per step, and ChildWalk also uses normal speed.
            _position = new Vector2(_moveHorizontal * speed.normalSpeed * Time.deltaTime, _moveVertical * speed.normalSpeed * Time.deltaTime);
            Anim.SetFloat("speed", speed.normalSpeed);
        }
        else if (state == PlayerState.Tired)
        {
            _position = new Vector2(_moveHorizontal * speed.tiredSpeed * Time.deltaTime, _moveVertical * speed.tiredSpeed * Time.deltaTime);
            Anim.SetFloat("speed", speed.tiredSpeed);
        }
        else if (state == PlayerState.Run)
        {
            _position = new Vector2(_moveHorizontal * speed.runSpeed * Time.deltaTime, _moveVertical * speed.runSpeed * Time.deltaTime);
            Anim.SetFloat("speed", speed.runSpeed);
            // Running costs stamina every step. With runLoss 0.1 and a full 10, stamina runs out
            // after 100 steps, about 2 s at a 0.02 s step, which switches the state to Tired.
            spendStamina(stamina.runLoss);
        }

        // A zero step, from no input or a frozen state, drops the animator speed to idle.
        if (_position.normalized.x == 0 && _position.normalized.y == 0)
        {
            Anim.SetFloat("speed", 0);
        }

        //Se a posição for igual a zero quer dizer que não está se movimentando
        _rigd2D.position = _rigd2D.position + _position;
        return movement;
    }

    private void rotateWeapon(Vector2 movement)
    {
        // Cardinal facing applies when one axis is at least 0.7 and the other lies strictly within
        // ±0.7. The rotations are 90 for right, 270 for left, 180 for up and 0 for down, and
        // facing left also flips the sprite.
        if (movement.x >= 0.7f && movement.y > -0.7f && movement.y < 0.7f)
        {
            _weaponObject.transform.SetPositionAndRotation(_weaponObject.transform.position, Quaternion.Euler(0, 0, 90));
            _spriteRender.flipX = false;
        }
        else if (movement.x <= -0.7f && movement.y > -0.7f && movement.y < 0.7f)
        {
            _weaponObject.transform.SetPositionAndRotation(_weaponObject.transform.position, Quaternion.Euler(0, 0, 270));
            _spriteRender.flipX = true;
        }
        else if (movement.y >= 0.7f && movement.x > -0.7f && movement.x < 0.7f)
        {
            _weaponObject.transform.SetPositionAndRotation(_weaponObject.transform.position, Quaternion.Euler(0, 0, 180));
            _spriteRender.flipX = false;
        }
        else if (movement.y <= -0.7f && movement.x > -0.7f && movement.x < 0.7f)
        {
            _weaponObject.transform.SetPositionAndRotation(_weaponObject.transform.position, Quaternion.Euler(0, 0, 0));
            _spriteRender.flipX = false;
        }

        // Exact diagonals from normalized input, such as (0.707, 0.707), match none of the
        // cardinal tests because both axes reach 0.7. These branches send right-hand diagonals to
        // the right facing and left-hand diagonals to the left facing.
        if (movement.x == movement.y && movement.x > 0)
        {
            _weaponObject.transform.SetPositionAndRotation(_weaponObject.transform.position, Quaternion.Euler(0, 0, 90));
            _spriteRender.flipX = false;
        }
        else if (movement.x == movement.y * -1 && movement.x > 0)
        {
            _weaponObject.transform.SetPositionAndRotation(_weaponObject.transform.position, Quaternion.Euler(0, 0, 90));
            _spriteRender.flipX = false;
        }
        else if (movement.x == movement.y * -1 && movement.x < 0)
        {
            _weaponObject.transform.SetPositionAndRotation(_weaponObject.transform.position, Quaternion.Euler(0, 0, 270));
            _spriteRender.flipX = true;
        }
        else if (movement.x == movement.y && movement.x < 0)
        {
            _weaponObject.transform.SetPositionAndRotation(_weaponObject.transform.position, Quaternion.Euler(0, 0, 270));
            _spriteRender.flipX = true;
        }

        // Facing floats are written only while there is input, so the animator keeps the last
        // direction when the player stops.
        if (movement.x != 0 || movement.y != 0)
        {
            Anim.SetFloat("moveHorizontal", movement.x);
            Anim.SetFloat("moveVertical", movement.y);
        }
    }

    private void attack()
    {
        // An attack costs the active weapon's staminaUsage and can itself push the player into
        // Tired.
        if (_inputs.Player.Attack.triggered && state != PlayerState.Tired && state != PlayerState.Dead)
        {
            activeWeapon.GetComponent<WeaponAttack>().startAttacking();
            spendStamina(activeWeapon.GetComponent<WeaponAttack>().stats.staminaUsage);
        }
    }

    private void spendStamina(float loss)
    {
        // No stamina is spent while Tired. Reaching zero clamps the value, enters Tired and sets
        // _tired.
        if (state != PlayerState.Tired)
        {
            stamina.value -= loss;
            if (stamina.value <= 0)
            {
                stamina.value = 0;
                state = PlayerState.Tired;
                _tired = true;
            }
            UIManagerGame.instance.RefreshStaminaUI(stamina.value);
        }
    }

    /// <summary>
    /// State returns from Tired to Normal only on the step where the value passes max, so a Hurt or
    /// relighting player keeps that state.
    /// </summary>
    private void recoverStamina()
    {
        if (state != PlayerState.Tired)
        {
            if (stamina.value < stamina.max)
            {
                stamina.value += stamina.normalRecoverRate;
            }
        }
        else
        {
            if (stamina.value < stamina.max)
            {
                // Example: recovering from 0 at 0.07 per step passes 10 after 143 steps, about 2.9
                // s at a 0.02 s step.
                stamina.value += stamina.tiredRecoverRate;
            }
        }
        if (stamina.value > stamina.max)
        {
            _tired = false;
            stamina.value = stamina.max;
            if (state == PlayerState.Tired)
            {
                state = PlayerState.Normal;
            }
        }
        UIManagerGame.instance.RefreshStaminaUI(stamina.value);
    }

    private void changeAnimatorValues()
    {
        // Called every frame, so animator bools always follow the state. ChildIdle, ChildWalk,
        // ChildLightUp and Hurt-free child states fall to default and leave the previous bools in
        // place; LightUp clears all of them so the triggered relight clip can play.
        switch (state)
        {
            case PlayerState.Attack:
                Anim.SetBool("Attack", true);
                Anim.SetBool("Dead", false);
                Anim.SetBool("Hurt", false);
                Anim.SetBool("Free", false);
                Anim.SetBool("Tired", false);
                break;
            case PlayerState.Hurt:
                Anim.SetBool("Attack", false);
                Anim.SetBool("Dead", false);
                Anim.SetBool("Hurt", true);
                Anim.SetBool("Free", false);
                Anim.SetBool("Tired", false);
                break;
            case PlayerState.Normal:
                Anim.SetBool("Attack", false);
                Anim.SetBool("Dead", false);
                Anim.SetBool("Hurt", false);
                Anim.SetBool("Free", true);
                Anim.SetBool("Tired", false);
                break;
            case PlayerState.Run:
                Anim.SetBool("Attack", false);
                Anim.SetBool("Dead", false);
                Anim.SetBool("Hurt", false);
                Anim.SetBool("Free", true);
                Anim.SetBool("Tired", false);
                break;
            case PlayerState.Tired:
                Anim.SetBool("Attack", false);
                Anim.SetBool("Dead", false);
                Anim.SetBool("Hurt", false);
                Anim.SetBool("Free", false);
                Anim.SetBool("Tired", true);
                break;
            case PlayerState.Dead:
                Anim.SetBool("Attack", false);
                Anim.SetBool("Dead", true);
                Anim.SetBool("Hurt", false);
                Anim.SetBool("Free", false);
                Anim.SetBool("Tired", false);
                break;

            case PlayerState.LightUp:
                Anim.SetBool("Attack", false);
                Anim.SetBool("Dead", false);
                Anim.SetBool("Hurt", false);
                Anim.SetBool("Free", false);
                Anim.SetBool("Tired", false);
                break;
            case PlayerState.CutScene:
                // Zeroes the movement floats so the character stands still during the cutscene.
                Anim.SetFloat("moveHorizontal", 0);
                Anim.SetFloat("moveVertical", 0);
                Anim.SetFloat("speed", 0);
                Anim.SetBool("Free", false);
                Anim.SetBool("Attack", false);
                Anim.SetBool("Dead", false);
                Anim.SetBool("Hurt", false);
                Anim.SetBool("Free", true);
                Anim.SetBool("Tired", false);
                break;
            default:
                break;
        }
    }

    private void Awake() //Awake para instanciar o Input, caso acontece problemas no jogo troca para Start
    {
        // Created in Awake because OnEnable, which runs right after Awake, calls Inputs.Enable.
        Inputs = new InputMaster();
        // Running can only start from Normal and only ends from Run or ChildWalk, so these
        // callbacks never override Hurt, Tired or a cutscene.
        Inputs.Player.Run.performed += ctx =>
        {
            if (state == PlayerState.Normal)
            {
                state = PlayerState.Run;
            }
        };
        Inputs.Player.Run.canceled += ctx =>
        {
            if (state == PlayerState.Run || state == PlayerState.ChildWalk)
            {
                state = PlayerState.Normal;
            }
        };
        // Starts each life at full HP.
        hp.value = hp.max;

    }

    void Start()
    {
        _rigd2D = GetComponent<Rigidbody2D>();
        _boxCollider = GetComponent<BoxCollider2D>();
        Anim = GetComponentInChildren<Animator>();
        _spriteRender = GetComponentInChildren<SpriteRenderer>();
        // The weapon holder must be the first child. When no weapon is assigned, the holder's
        // child at _defaultWeaponIndex (0) becomes the active weapon.
        _weaponObject = transform.GetChild(0).gameObject;
        if (!activeWeapon)
        {
            activeWeapon = _weaponObject.transform.GetChild(_defaultWeaponIndex).gameObject;
        }

        //--------  Vai buscar componente 
        _playerAudio = GetComponentInChildren<PlayerEfxs>();
        //--------
        

    }

    void Update()
    {
        // Animator sync and the light timer run per frame, while movement, attacks and stamina run
        // per physics step in FixedUpdate.
        changeAnimatorValues();
        HandleLightUp();
    }

    private void FixedUpdate()
    {
        if (state == PlayerState.Dead) { return; }

        // Cutscenes freeze movement, attacks and stamina recovery.
        if (state == PlayerState.CutScene) { return; }
        // Order matters: move may spend stamina and switch to Tired before attack checks the
        // state.
        Vector2 movement = move();
        attack();
        rotateWeapon(movement);
        // Stamina is not recovered while running or attacking. ChildWalk is not Run, so it
        // recovers.
        if (state != PlayerState.Run && state != PlayerState.Attack)
        {
            recoverStamina();
        }        

        
        // With the child, each step turns Normal into ChildIdle and Run into ChildWalk. The
        // Run.canceled callback turns ChildWalk back into Normal, which is converted again on the
        // next step.
        if (hasChild)
        {
            if (state == PlayerState.Normal)
            {
                state = PlayerState.ChildIdle;
                Anim.SetBool("ChildIdle", true);
            }
            else if (state == PlayerState.Run)
            {
                state = PlayerState.ChildWalk;
                Anim.SetBool("ChildRun", true);
            }
        }
        else
        {
            Anim.SetBool("ChildIdle", false);
            Anim.SetBool("ChildRun", false);
        }
    }



    #region SE ESQUECER FOI SÓ PARA ELE FUNCIONAR
    private void OnEnable()
    {
        Inputs.Enable();        
        if (_playerCutScene)
        {
            _playerCutScene.SetActive(false);
        }
    }
    private void OnDisable()
    {
        // Disables input while this object is inactive so the callbacks stop firing.
        Inputs.Disable();
    }
    #endregion

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The three tag checks are independent, so one collider could trigger more than one of
        // them.
        if (collision.CompareTag("HandsBoss") && !_isDeadByLight)
        {
            _isDeadByLight = true;
            UIManagerGame.instance.LightDeadUI();
        }
        if (collision.CompareTag("PlayerSon"))
        {
            PlayerInsideCutScene();
        }
        // The end area only reacts after the child has been collected.
        if (collision.CompareTag("EndGamePlace") && hasChild)
        {
            state = PlayerState.CutScene;
            changeAnimatorValues();
            _ActiveLightUpSystem = false;
            UIManagerGame.instance.StartEndGame();
        }
    }

    private void PlayerInsideCutScene()
    {
        // Freezes the player, stops the light decay, and lets UIManagerGame run the dialog. Enter
        // presses there lead to EndSonCutScene, which calls EndPlayerCutScene.
        state = PlayerState.CutScene;
        changeAnimatorValues();
        _ActiveLightUpSystem = false;
        UIManagerGame.instance.EnterSonCutScene();
    }

    #region Eventos dentro de cutscene
    public void EndPlayerCutScene()
    {
        // Resumes play with the child: the light is active again, the state is Normal (turned into
        // ChildIdle on the next step), and every listed enemy is hidden.
        _ActiveLightUpSystem = true;
        state = PlayerState.Normal;
        hasChild = true;
        HideAllEnemies();
    }
    public void HideAllEnemies()
    {
        foreach (GameObject enemy in _enemies)
        {
            // Skips unassigned or destroyed entries through Unity's object bool conversion.
            if (enemy)
                enemy.SetActive(false);
        }
    }
    #endregion
}
