using UnityEngine.InputSystem;

/// <summary>
/// The player's input actions, as the input actions asset would generate them: one map, Player,
/// with Movement (W, A, S, D and the arrow keys), Attack (J) and Run (Left Shift). The torch (K)
/// and the story screens (Enter) are read through the legacy Input.
/// </summary>
public class InputMaster
{
    public class PlayerActions
    {
        public InputAction Movement = new InputAction("Movement");
        public InputAction Attack = new InputAction("Attack", binding: "<Keyboard>/j");
        public InputAction Run = new InputAction("Run", binding: "<Keyboard>/leftShift");

        public PlayerActions()
        {
            Movement.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w").With("Down", "<Keyboard>/s").With("Left", "<Keyboard>/a").With("Right", "<Keyboard>/d")
                .With("Up", "<Keyboard>/upArrow").With("Down", "<Keyboard>/downArrow").With("Left", "<Keyboard>/leftArrow").With("Right", "<Keyboard>/rightArrow");
        }
    }

    public PlayerActions Player { get; } = new PlayerActions();

    public void Enable()
    {
        Player.Movement.Enable();
        Player.Attack.Enable();
        Player.Run.Enable();
    }

    public void Disable()
    {
        Player.Movement.Disable();
        Player.Attack.Disable();
        Player.Run.Disable();
    }
}
