/*
 * Drives the game frame by frame and checks scenes, the player, enemies, the torch and the UI
 * after each span. Each test loads a scene with Load. It then alternates Hold, which sets the held
 * keys and steps the world a given number of frames, with asserts on objects reached through
 * Scenes. Tap is a press followed by a release frame, and Place sets up a case by moving an object
 * directly. The asserts use exact frame counts, so a timing change in the game shifts the expected
 * numbers below.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in's world is shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// These are evaluated on each access rather than cached, so every read sees the objects
    /// current at that moment, including after a reload.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;
    static Player Player => Scenes.Player;
    static float X => Player.transform.position.x;

    /// <summary>Builds the scene as the start does, and runs its first frame.</summary>
    static void Load(string scene)
    {
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Hold(2);
    }

    /// <summary>
    /// The key set applies to every frame of the span, and an empty set is passed when no keys are
    /// given.
    /// </summary>
    static void Hold(int frames, params KeyCode[] keys)
    {
        Input.Hold(keys);
        World.Step(frames);
    }

    /// <summary>
    /// One frame with the key down is followed by one with no keys given, so consecutive Tap calls
    /// act as separate presses rather than one long hold.
    /// </summary>
    static void Tap(KeyCode key)
    {
        Hold(1, key);
        Hold(1);
    }

    /// <summary>
    /// Sets the position outright with z 0.
    /// </summary>
    static void Place(Component c, float x, float y) => c.transform.position = new Vector3(x, y, 0);

    [Fact]
    public void MenuEnterFadesAndLoadsTheStoryAfterTheFade()
    {
        Load("Menu");
        Hold(1, KeyCode.Return);
        Assert.True(Scenes.Fade.WasTriggered("StartFade"));
        // Enter is pressed on the trigger frame. The menu is still active after 129 more frames,
        // and the 130th switches to the story scene.
        Hold(129);
        Assert.Equal("Menu", Scene);
        Hold(1);
        Assert.Equal("Lore_Start", Scene);
    }

    [Fact]
    public void StoryScreensStepWithEnterThenTheMonsterLoadsTheGame()
    {
        Load("Lore_Start");
        Assert.DoesNotContain(Scenes.Screens, s => s.activeSelf);
        // No screen is active at load, and the first one appears by itself after 50 frames. Each
        // Enter then advances one screen.
        Hold(50);
        Assert.Same(Scenes.Screens[0], Assert.Single(Scenes.Screens, s => s.activeSelf));
        for (int i = 1; i < 4; i++)
        {
            Tap(KeyCode.Return);
            Assert.Same(Scenes.Screens[i], Assert.Single(Scenes.Screens, s => s.activeSelf));
        }
        // A fifth Enter, past the last of the four screens, triggers the monster and hides every
        // screen. The crash sound plays 25 frames later, and the game scene loads 75 frames after
        // that.
        Tap(KeyCode.Return);
        Assert.True(Scenes.Intro.WasTriggered("MonsterAppears"));
        Assert.DoesNotContain(Scenes.Screens, s => s.activeSelf);
        Hold(25);
        Assert.True(Scenes.CarCrash.isPlaying);
        Assert.False(Scenes.CarLoop.isPlaying);
        Hold(75);
        Assert.Equal("Game Test", Scene);
    }

    [Fact]
    public void CarDrivesWithTheInputAndHoldsItsAnimationAtTheLimits()
    {
        Load("Lore_Start");
        Hold(10, KeyCode.D);
        // The expected 0.72 is 9 × 4 × 0.02.
        Assert.Equal(9 * 4 * 0.02f, Scenes.Car.transform.position.x, 3);
        Assert.Equal(1, Scenes.CarAnim.GetFloat("move"));
        Hold(1, KeyCode.A);
        Assert.Equal(-1, Scenes.CarAnim.GetFloat("move"));
        // Into the wall at x 6.
        Hold(70, KeyCode.D);
        // After 70 more frames the car is against the limit, and move reads 0 even though D is
        // held.
        Assert.Equal(0, Scenes.CarAnim.GetFloat("move"));
    }

    [Fact]
    public void PlayerWalksRunsTiresAndRecovers()
    {
        Load("Game Test");
        Hold(10, KeyCode.A);
        // The player starts at x 0, so ten walking frames at a 0.02 step end at -0.2 ×
        // normalSpeed. A normalSpeed of 5, for example, gives -1.0.
        Assert.Equal(-10 * Player.speed.normalSpeed * 0.02f, X, 3);
        float x = X;
        Hold(10, KeyCode.A, KeyCode.LeftShift);
        Assert.Equal(PlayerState.Run, Player.State);
        Assert.Equal(x - 10 * Player.speed.runSpeed * 0.02f, X, 3);
        // Stamina starts at 10 and reads 9 after these ten running frames. Another 95 running
        // frames leave the player Tired.
        Assert.Equal(9, Scenes.Stamina.value, 3);
        Hold(95, KeyCode.A, KeyCode.LeftShift);
        Assert.Equal(PlayerState.Tired, Player.State);
        // Emptied within these steps and refilling slowly since.
        Assert.InRange(Scenes.Stamina.value, 0, 0.5f);
        x = X;
        Hold(10, KeyCode.A, KeyCode.LeftShift);
        // Tired speed applies even with shift held.
        Assert.Equal(x - 10 * Player.speed.tiredSpeed * 0.02f, X, 3);
        // A tired player cannot attack.
        Tap(KeyCode.J);
        Assert.Equal(PlayerState.Tired, Player.State);
        // After 150 frames with no input, stamina is back at 10 and the state is Normal.
        Hold(150);
        Assert.Equal(PlayerState.Normal, Player.State);
        Assert.Equal(10, Scenes.Stamina.value);
    }

    [Fact]
    public void AttackHitsTheEnemyOnTheFacedSideOnly()
    {
        Load("Game Test");
        // The enemies stand 1.2 to either side of the player at 0. Facing right, one J costs 2
        // stamina (10 to 8), and five frames later only the right enemy has dropped from 10 to 5
        // hp.
        Place(Scenes.Enemies[0], 1.2f, 0);
        Place(Scenes.Enemies[1], -1.2f, 0);
        Hold(1, KeyCode.D);
        Hold(1, KeyCode.J);
        Assert.Equal(PlayerState.Attack, Player.State);
        Assert.Equal(8, Scenes.Stamina.value, 3);
        Hold(5);
        Assert.Equal(5, Scenes.Enemies[0].hp);
        Assert.Equal(10, Scenes.Enemies[1].hp);
    }

    [Fact]
    public void EnemyHurtsThePlayerUntilDeathAndClickRestarts()
    {
        Load("Game Test");
        var enemy = Scenes.Enemies[0];
        // At 0.5 the enemy touches the player, so contact damage lands within one frame. Ten
        // frames later the total taken is 10.
        Place(enemy, 0.5f, 0);
        Hold(1);
        Assert.Equal(100 - enemy.contactDamage, Scenes.Hp.value);
        Assert.Equal(PlayerState.Hurt, Player.State);
        Assert.True(Scenes.Sounds[0].isPlaying);
        Assert.Equal("Hit", Scenes.Sounds[0].clip.name);
        // The enemy's attack lands inside the hurt window.
        Hold(10);
        Assert.Equal(90, Scenes.Hp.value);
        // With the enemy left in place, 300 more frames bring Hp to 0 and show the dead panel.
        Hold(300);
        Assert.Equal(PlayerState.Dead, Player.State);
        Assert.Equal(0, Scenes.Hp.value);
        Assert.True(Scenes.DeadPanel.activeSelf);
        // Restart is called directly, and two frames pass before the player's hp and the Hp
        // display both read 100.
        Scenes.Ui.RestartCurrentScene();
        Hold(2);
        Assert.Equal(100, Player.hp.value);
        Assert.Equal(100, Scenes.Hp.value);
        Assert.False(Scenes.DeadPanel.activeSelf);
    }

    [Fact]
    public void TorchFadesIsRelitFourTimesAndItsDarknessKills()
    {
        Load("Game Test");
        Hold(50);
        // The radius is 4.44 after 50 frames. The first refill, after 1950 more frames, adds
        // exactly 2 and leaves 3 alcohol.
        Assert.Equal(4.44f, Scenes.Torch.pointLightOuterRadius, 3);
        Hold(1950);
        float radius = Scenes.Torch.pointLightOuterRadius;
        Tap(KeyCode.K);
        Assert.Equal(radius + 2, Scenes.Torch.pointLightOuterRadius, 3);
        Assert.Equal("TorchRecharge", Scenes.Sounds[0].clip.name);
        Assert.Equal(3, Scenes.Alcohol.value);
        // Each later refill, 30 frames apart, leaves the radius at 4.5 and counts alcohol down
        // through 2, 1 and 0.
        for (int left = 2; left >= 0; left--)
        {
            Hold(30);
            Tap(KeyCode.K);
            Assert.Equal(4.5f, Scenes.Torch.pointLightOuterRadius, 3);
            Assert.Equal(left, Scenes.Alcohol.value);
        }
        // With no alcohol left, K changes neither the count nor the Normal state.
        Hold(30);
        Tap(KeyCode.K);
        Assert.Equal(PlayerState.Normal, Player.State);
        Assert.Equal(0, Scenes.Alcohol.value);
        // Over 3500 frames the radius falls to 1 or below, which fires LightDead and kills the
        // player.
        Hold(3500);
        Assert.True(Scenes.Torch.pointLightOuterRadius <= 1);
        Assert.True(Scenes.Ui.GetComponent<Animator>().WasTriggered("LightDead"));
        Assert.Equal(PlayerState.Dead, Player.State);
        Assert.True(Scenes.DeadPanel.activeSelf);
    }

    [Fact]
    public void EnemyNoticesChasesAttacksAndGivesUp()
    {
        Load("Game Test");
        var enemy = Scenes.Enemies[0];
        // At 1.5 away, a walking player is not noticed. One frame with shift makes the enemy
        // Aware, and its x is already below 8.
        Place(Player, 1.5f, 0);
        Hold(1);
        Assert.Equal(EnemyState.Normal, enemy.State);
        // Running is heard from further away.
        Hold(1, KeyCode.LeftShift);
        Assert.Equal(EnemyState.Aware, enemy.State);
        Assert.True(enemy.transform.position.x < 8);
        Place(Player, 3.5f, 0);
        var hitbox = enemy.transform.GetChild(0).GetComponent<BoxCollider2D>();
        // The wait for Attack is capped at 100 frames, so the test fails at the assert instead of
        // looping on.
        for (int i = 0; i < 100 && enemy.State != EnemyState.Attack; i++) Hold(1);
        Assert.Equal(EnemyState.Attack, enemy.State);
        // Counting from the frame Attack is seen, the hitbox is off for four frames, on from the
        // fifth through the fourteenth, and off again on the fifteenth.
        Hold(4);
        Assert.False(hitbox.enabled);
        Hold(1);
        Assert.True(hitbox.enabled);
        Hold(9);
        Assert.True(hitbox.enabled);
        Hold(1);
        Assert.False(hitbox.enabled);
        // Far from the player, the enemy returns to Normal within 20 frames.
        Place(Player, -8, 0);
        Hold(20);
        Assert.Equal(EnemyState.Normal, enemy.State);
    }

    [Fact]
    public void KilledEnemyStaysDeadAndStillThenIsGone()
    {
        Load("Game Test");
        var enemy = Scenes.Enemies[0];
        // Two attacks 40 frames apart take the enemy from 10 hp to 0, at 5 per hit.
        Place(enemy, 1.2f, 0);
        Hold(1, KeyCode.D);
        Tap(KeyCode.J);
        Hold(40);
        Tap(KeyCode.J);
        Hold(3);
        Assert.Equal(0, enemy.hp);
        Assert.Equal(EnemyState.Dead, enemy.State);
        var at = enemy.transform.position;
        // For 40 frames the dead enemy keeps its x and its Dead flag. Ten frames later it is
        // destroyed, which Unity's bool conversion of an object reports as false.
        Hold(40);
        Assert.Equal(EnemyState.Dead, enemy.State);
        Assert.True(enemy.Anim.GetBool("Dead"));
        Assert.Equal(at.x, enemy.transform.position.x);
        Hold(10);
        Assert.False(enemy);
    }

    [Fact]
    public void ChildCutsceneEndsWithTheHandsAndThePlayerCarryingTheChild()
    {
        Load("Game Test");
        // Walking right from 18.8 starts the cutscene within five frames, and during it D no
        // longer moves the player.
        Place(Player, 18.8f, 0);
        Hold(5, KeyCode.D);
        Assert.Equal(PlayerState.CutScene, Player.State);
        Assert.True(Scenes.SonLore.activeSelf);
        float x = X;
        Hold(5, KeyCode.D);
        Assert.Equal(x, X);
        // Enter ends the cutscene: the lore and the child are hidden, the hands appear, and every
        // enemy is deactivated.
        Hold(1, KeyCode.Return);
        Assert.False(Scenes.SonLore.activeSelf);
        Assert.False(Scenes.Child.activeSelf);
        Assert.True(Scenes.Hands.gameObject.activeSelf);
        Assert.All(Scenes.Enemies, e => Assert.False(e.gameObject.activeSelf));
        // Run pressed on the step control returns: carrying the child, the player walks on.
        Hold(10, KeyCode.A, KeyCode.LeftShift);
        Assert.True(X < x - 0.5f);
        x = X;
        Hold(5, KeyCode.D);
        Assert.True(X > x);
        Assert.Equal(PlayerState.ChildIdle, Player.State);
    }

    [Fact]
    public void HandsCloseInKillByDarknessAndStop()
    {
        Load("Game Test");
        var hands = Scenes.Hands;
        // The hands start at x 30 and move at 1.2, so after 50 frames they are at 30 − 50 × 1.2 ×
        // 0.02 = 28.8, with the second sound playing.
        Scenes.Ui.EndSonCutScene();
        Hold(50);
        Assert.Equal(30 - 50 * 1.2f * 0.02f, hands.transform.position.x, 3);
        Assert.True(Scenes.Sounds[1].isPlaying);
        // Placed 1.2 from the player, the hands fire LightDead within one frame.
        Place(hands, 1.2f, 0);
        Hold(1);
        Assert.True(Scenes.Ui.GetComponent<Animator>().WasTriggered("LightDead"));
        // StopMove silences the sound at once and keeps the hands still for the next 100 frames,
        // while the player ends Dead.
        hands.StopMove();
        Assert.False(Scenes.Sounds[1].isPlaying);
        float x = hands.transform.position.x;
        Hold(100);
        Assert.Equal(x, hands.transform.position.x);
        Assert.Equal(PlayerState.Dead, Player.State);
        Assert.True(Scenes.DeadPanel.activeSelf);
    }

    [Fact]
    public void ExitEndsTheGameOnlyWithTheChild()
    {
        Load("Game Test");
        // Reaching the exit at -5.2 without the child changes nothing. After the child is taken at
        // 19.5 with Enter, the same spot starts the end cutscene and stops the hands' sound.
        Place(Player, -5.2f, 0);
        Hold(5);
        Assert.Equal(PlayerState.Normal, Player.State);
        Place(Player, 19.5f, 0);
        Hold(1);
        Tap(KeyCode.Return);
        Place(Player, -5.2f, 0);
        Hold(1);
        Assert.Equal(PlayerState.CutScene, Player.State);
        Assert.False(Scenes.Sounds[1].isPlaying);
        // The first two end screens show together after 50 frames. Enter then shows the third and
        // fourth alone, and a last Enter returns to the menu.
        Hold(50);
        Assert.True(Scenes.EndLores[0].activeSelf && Scenes.EndLores[1].activeSelf);
        for (int i = 2; i < 4; i++)
        {
            Tap(KeyCode.Return);
            Assert.Same(Scenes.EndLores[i], Assert.Single(Scenes.EndLores, s => s.activeSelf));
        }
        Tap(KeyCode.Return);
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void SpriteDrawsInFrontWhileThePlayerIsInside()
    {
        Load("Game Test");
        // Walking up for 40 frames raises the sprite's order to 5, and walking down restores 0.
        Assert.Equal(0, Scenes.Sprite.sortingOrder);
        Hold(40, KeyCode.W);
        Assert.Equal(5, Scenes.Sprite.sortingOrder);
        Hold(40, KeyCode.S);
        Assert.Equal(0, Scenes.Sprite.sortingOrder);
    }

    [Fact]
    public void WeaponKeepsItsOwnDurability()
    {
        Load("Game Test");
        // setDurability changes only this weapon's value, and its asset keeps 10.
        Assert.Equal(10, Scenes.Weapon.getDurability());
        Scenes.Weapon.setDurability(3);
        Assert.Equal(3, Scenes.Weapon.getDurability());
        Assert.Equal(10, Scenes.Weapon._weaponSO.Durability);
    }

    [Fact]
    public void LockedInputNeitherMovesAttacksNorRuns()
    {
        Load("Game Test");
        // While locked, five frames of A, J and shift leave the position, the state and stamina
        // unchanged.
        Player.lockMovesetInput(true);
        Hold(5, KeyCode.A, KeyCode.J, KeyCode.LeftShift);
        Assert.Equal(0, X);
        Assert.Equal(PlayerState.Normal, Player.State);
        Assert.Equal(10, Scenes.Stamina.value);
        // A frame with no keys comes before the unlock and again before J.
        Hold(1);
        Player.lockMovesetInput(false);
        Hold(1, KeyCode.A, KeyCode.LeftShift);
        Assert.Equal(PlayerState.Run, Player.State);
        Assert.True(X < 0);
        Hold(1);
        Hold(1, KeyCode.J);
        Assert.Equal(PlayerState.Attack, Player.State);
    }
}
