// The engine's part for the three scenes that the scripts load: each is built from the project's
// own components, with the serialized fields set as the inspector would. Art and sounds are blank
// placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each builder overwrites only the fields it makes. Fields a scene leaves alone keep the previous
/// scene's objects, which World.Clear has destroyed, so they test false. After a Game Test, for
/// example, a Lore build leaves Player pointing at the destroyed player.
/// </summary>
public static class Scenes
{
    // What the scene built last holds, for the status line and the tests.
    public static GameObject[] Screens;
    public static AudioSource[] Sounds;
    public static Animator Fade, Intro, CarAnim;
    public static AudioSource CarCrash, CarLoop;
    public static Carro Car;
    public static Player Player;
    public static Light2D Torch;
    public static Weapon Weapon;
    public static Enemy[] Enemies;
    public static GameObject Child, Exit, GamePanel, DeadPanel, SonLore;
    public static GameObject[] EndLores;
    public static HandsBoss Hands;
    public static SpriteRenderer Sprite;
    public static UIManagerGame Ui;
    /// <summary>
    /// The three bars are built full, at 100, 10 and 4.
    /// </summary>
    public static Slider Hp, Stamina, Alcohol;

    /// <summary>
    /// SceneManager.LoadScene only stores the name. At the end of that frame the old scene is
    /// cleared and the builder stored here runs, so every name a script loads must be registered
    /// first, or the lookup throws.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register("Menu", Menu);
        SceneManager.Register("Lore_Start", Lore);
        SceneManager.Register("Game Test", Game);
    }

    /// <summary>
    /// Screens and Sounds are set to empty arrays because the status line enumerates both in every
    /// scene, and on the first load they are still null.
    /// </summary>
    static void Menu()
    {
        var menu = Make("UIManagerMenu");
        Fade = menu.AddComponent<Animator>();
        menu.AddComponent<UIManagerMenu>().Set("_startAnim", Fade);
        Screens = new GameObject[0];
        Sounds = new AudioSource[0];
    }

    static void Lore()
    {
        var ui = Make("UIManagerLore");
        Intro = ui.AddComponent<Animator>();
        Screens = new[] { Screen("Lore1"), Screen("Lore2"), Screen("Lore3"), Screen("Lore4") };
        // CarLoop starts once its object wakes on the next frame, because playOnAwake is set;
        // CarCrash stays silent until a script plays it.
        Sounds = new[] { CarLoop = Sound(ui, "CarLoop", true), CarCrash = Sound(ui, "CarCrash") };
        var lore = ui.AddComponent<UIManagerLore>().Set("_startAnim", Intro)
            .Set("_lore1", Screens[0]).Set("_lore2", Screens[1]).Set("_lore3", Screens[2]).Set("_lore4", Screens[3])
            .Set("_CarCrashSound", CarCrash).Set("_CarLoopSound", CarLoop);
        // An event with no name runs when the animator wakes, here one second later, which is 50
        // frames of 0.02 s.
        Intro.AddClipEvent(null, 1f, lore.StartDialogs);
        // The MonsterAppears events run 0.5 s and 2 s after that bool turns true or that trigger
        // is set, so the crash sound starts 1.5 s before the game scene is asked for.
        Intro.AddClipEvent("MonsterAppears", 0.5f, lore.StartCarCrashSound);
        Intro.AddClipEvent("MonsterAppears", 2f, lore.LoadGameScene);

        var car = Make("Car", 0, -3);
        car.AddComponent<Rigidbody2D>();
        Box(car, 2, 1);
        var hud = car.AddComponent<LoreHudCarro>();
        // The sprite child sits at the car's position and carries the animator whose "move" float
        // the status line prints.
        CarAnim = Make("CarSprite", 0, -3, car.transform).AddComponent<Animator>();
        Car = car.AddComponent<Carro>().Set("_hudCarro", hud);
        // The car's 2 by 1 box and each 1 by 4 limit are solid, so they meet through OnCollision
        // messages. With half widths 1 and 0.5 at the same y, they overlap once the car's centre
        // passes x 4.5 or -4.5.
        Make("Limits", -6, -3, tag: "Limits").AddComponent<BoxCollider2D>().size = new Vector2(1, 4);
        Make("Limits", 6, -3, tag: "Limits").AddComponent<BoxCollider2D>().size = new Vector2(1, 4);
    }

    /// <summary>
    /// Along the x axis: the exit at -6, the player at the origin, the first enemy at 8, the child
    /// at 20 and the hands, hidden until the child's cutscene ends, at 30. The second enemy waits
    /// at (10, 8), and the sprite with OrderInLayer stands at (0, 4).
    /// </summary>
    static void Game()
    {
        var player = Make("Player", 0, 0, tag: "Player");
        player.AddComponent<Rigidbody2D>();
        Box(player, 0.8f, 0.8f);
        var playerAnim = player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        var efxs = player.AddComponent<PlayerEfxs>().Set("_attackAudio", Clip("Attack")).Set("_HitAudio", Clip("Hit"))
            .Set("_DeadAudio", Clip("Dead")).Set("_torchRecharg", Clip("TorchRecharge"));
        var playerSound = player.AddComponent<AudioSource>();
        Torch = player.AddComponent<Light2D>();
        // The torch starts at radius 4.5, which the status line prints as "torch".
        Torch.pointLightOuterRadius = 4.5f;
        // The weapon pivot is the first child; the weapon below it points down until it turns.
        var pivot = Make("WeaponPivot", 0, 0, player.transform);
        // WeaponAttack finds Player through transform.parent.parent, so the weapon must stay the
        // pivot's child and the pivot must stay the player's child.
        var weapon = Make("Weapon", 0, -1, pivot.transform, "Player");
        weapon.layer = 1;
        // WeaponAttack disables every Collider2D here in Start and enables them only while its
        // counter runs from 3 to 9. With the frames below, an attack lasts 16 fixed steps, counter
        // 0 to 15, or 0.32 s, and hits for 5.
        Box(weapon, 1, 1, true);
        // stats is already an object here, because AddComponent runs World.Serialize, which
        // creates null public [Serializable] fields such as Stats.
        var stats = weapon.AddComponent<WeaponAttack>().stats;
        (stats.staminaUsage, stats.damage, stats.initialFrame, stats.endFrame, stats.endLagFrame) = (2, 5, 3, 10, 15);
        // The same asset goes to both Weapon and Player, so a change made through one is seen by
        // the other.
        var asset = ScriptableObject.CreateInstance<WeaponsScriptableObjects>();
        (asset.WeaponName, asset.Durability) = ("Stick", 10);
        Weapon = weapon.AddComponent<Weapon>();
        Weapon._weaponSO = asset;
        // Set writes fields by name through reflection, so a renamed field throws
        // MissingFieldException when the scene is built.
        Player = player.AddComponent<Player>().Set("_ActiveLightUpSystem", true).Set("_torch", Torch).Set("_equipedWeapon", asset);
        // Enemy reads Player.gameObject, so this line must come after Player is assigned.
        Enemies = new[] { Enemy(8, 0), Enemy(10, 8) };
        Player.Set("_enemies", Enemies.Select(e => e.gameObject).ToArray());

        Child = Make("Child", 20, 0, tag: "PlayerSon");
        Box(Child, 1, 1, true);
        var hands = Make("HandsBoss", 30, 0, tag: "HandsBoss");
        Box(hands, 2, 4, true);
        var handsSound = Sound(hands, "Hands", true);
        Hands = hands.AddComponent<HandsBoss>().Set("_audioS", handsSound);
        // Deactivated before any frame runs, HandsBoss and its looping sound stay asleep until a
        // script shows the hands. Their Awake, OnEnable and sound then start on the following
        // frame.
        hands.SetActive(false);
        Exit = Make("Exit", -6, 0, tag: "EndGamePlace");
        Box(Exit, 1, 4, true);
        // With the player's 0.8 box and this 2 by 2 trigger, the two overlap while the player's
        // centre is within 1.4 of (0, 4) on both axes.
        var tree = Make("Tree", 0, 4);
        Sprite = tree.AddComponent<SpriteRenderer>();
        Box(tree, 2, 2, true);
        tree.AddComponent<OrderInLayer>().Set("_defaultOrder", 0).Set("_OverColliderOrder", 5);

        var ui = Make("UIManagerGame");
        var uiAnim = ui.AddComponent<Animator>();
        // The dead light sound is not played on wake; it waits for a script to play it.
        var deadLight = Sound(ui, "DeadLight");
        (Hp, Stamina, Alcohol) = (Bar("Hp", 100), Bar("Stamina", 10), Bar("Alcohol", 4));
        (GamePanel, DeadPanel, SonLore) = (Screen("GamePanel"), Screen("DeadPanel"), Screen("SonLore"));
        EndLores = new[] { Screen("EndLore1"), Screen("EndLore11"), Screen("EndLore2"), Screen("EndLore3") };
        Ui = ui.AddComponent<UIManagerGame>().Set("_GamePanel", GamePanel).Set("_deadPanel", DeadPanel)
            .Set("_playerHp", Hp).Set("_playerStamina", Stamina).Set("_playerAlcohol", Alcohol).Set("_player", Player)
            .Set("_deadLightEfxAS", deadLight).Set("_anim", uiAnim).Set("_sonLore1", SonLore).Set("_bossHands", hands)
            .Set("_child", Child).Set("_hands", Hands).Set("_EndLore1", EndLores[0]).Set("_EndLore11", EndLores[1])
            .Set("_EndLore2", EndLores[2]).Set("_EndLore3", EndLores[3]);
        // This order, panels first and then the end screens, is the order in which active names
        // appear in the status line.
        Screens = new[] { GamePanel, DeadPanel, SonLore }.Concat(EndLores).ToArray();
        Sounds = new[] { playerSound, handsSound, deadLight };

        // The events of the animation clips.
        playerAnim.AddClipEvent("LightUp", 0.5f, Player.EndAnimLightUp);
        // Each clip event runs its seconds after the animator sets that bool true or that trigger.
        // ChildLightUp, for example, ends after 0.5 s, which is 25 frames.
        playerAnim.AddClipEvent("ChildLightUp", 0.5f, Player.EndAnimLightUpHasChild);
        playerAnim.AddClipEvent("IsDead", 0.1f, efxs.PlayDeadAudio);
        playerAnim.AddClipEvent("Attack", 0.05f, efxs.PlayAtackAudio);
        // The dead light effect is scheduled at 0.5 s and PlayerDead at 1 s, so the effect comes
        // first.
        uiAnim.AddClipEvent("LightDead", 0.5f, Ui.StartDeadLightEfx);
        uiAnim.AddClipEvent("LightDead", 1f, Player.PlayerDead);
        // One second after EndGame, EndLore1 is shown, and then the manager's two end lore methods
        // run in this order.
        uiAnim.AddClipEvent("EndGame", 1f, () =>
        {
            EndLores[0].SetActive(true);
            Ui.ShowEndLore11();
            Ui.IsInsideEndGameLore();
        });
    }

    /// <summary>
    /// Builds one enemy at (x, y) with its attack hitbox as the first child. The hitbox deals 20
    /// damage over frames 5, 15 and 30, and the awareness distances 5, 8 and 10 and the attack
    /// radius 1.5 are set after Enemy is added.
    /// </summary>
    static Enemy Enemy(float x, float y)
    {
        var go = Make("Enemy", x, y, tag: "Enemy");
        Box(go, 0.8f, 0.8f);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        // The attack hitbox, the first child, points down until it turns to the player.
        var hitbox = Make("EnemyAttack", x, y, go.transform);
        // The offset turns with the hitbox, so at 90 degrees the box centre moves from (0, -1)
        // below the enemy to (1, 0) beside it.
        Box(hitbox, 1, 1, true).offset = new Vector2(0, -1);
        var attack = hitbox.AddComponent<EnemyAttack>();
        attack.damage = 20;
        (attack.duration.initialFrame, attack.duration.endFrame, attack.duration.endLagFrame) = (5, 15, 30);
        var enemy = go.AddComponent<Enemy>().Set("_player", Player.gameObject).Set("_HitAudio", Clip("EnemyHit"));
        (enemy.awareness.whenWalking, enemy.awareness.whenRunning, enemy.awareness.giveUp, enemy.attackRadius) = (5, 8, 10, 1.5f);
        return enemy;
    }

    /// <summary>
    /// x and y are world coordinates even under a parent, because the position setter turns world
    /// coordinates into local ones. The tag defaults to "Untagged".
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null, string tag = "Untagged")
    {
        // The constructor adds the object to World.objects at once, so it belongs to the scene
        // being built and, if active, wakes on the next frame.
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Returns the collider so that a caller can set its offset. A pair in which either box is a
    /// trigger gets OnTrigger messages; any other pair gets OnCollision messages.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider2D>();
        (box.size, box.isTrigger) = (new Vector2(width, height), trigger);
        return box;
    }

    /// <summary>
    /// Made inactive, a screen's components stay asleep and out of the status line until a script
    /// activates it.
    /// </summary>
    static GameObject Screen(string name)
    {
        var screen = Make(name);
        screen.SetActive(false);
        return screen;
    }

    static Slider Bar(string name, float max)
    {
        var bar = Make(name).AddComponent<Slider>();
        // maxValue must be set before value, because the slider clamps to [minValue, maxValue] and
        // maxValue starts at 1. In the other order, Bar("Hp", 100) would start at 1.
        bar.maxValue = max;
        bar.value = max;
        return bar;
    }

    /// <summary>
    /// This name is what the status line prints for a playing source.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// With playing true, the source starts when its object wakes; otherwise it stays silent until
    /// Play is called.
    /// </summary>
    static AudioSource Sound(GameObject go, string clip, bool playing = false)
    {
        var sound = go.AddComponent<AudioSource>();
        (sound.clip, sound.playOnAwake) = (Clip(clip), playing);
        return sound;
    }
}
