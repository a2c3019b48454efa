/*
 * Moves a 2D body sideways from the raw horizontal axis each frame and sends that axis to the HUD
 * animation, which is held at 0 while touching an object tagged Limits.
 */
using UnityEngine;

public class Carro : MonoBehaviour
{
    private float _speed = 4f;
    Rigidbody2D _rigd2D;
    float _move;

    [SerializeField]
    private bool _isCOllidLimit;
    [SerializeField]
    private LoreHudCarro _hudCarro;

    // Start is called before the first frame update
    void Start()
    {
        _rigd2D = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        move();
    }

    public void move()
    {
        _move = Input.GetAxisRaw("Horizontal");
        // Only the animation is zeroed at a limit; the velocity below still uses the raw input.
        if (_isCOllidLimit != true)
        {
           _hudCarro.AnimationMove(_move);
        }
        else
        {
            _hudCarro.AnimationMove(0);
        }
        
        // Vertical velocity is kept as it was; for example, input -1 at speed 4 gives an x
        // velocity of -4.
        Vector2 direction = new Vector2(_move * _speed, _rigd2D.velocity.y);
        _rigd2D.velocity = direction;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("Limits"))
        {
            _isCOllidLimit = true;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if(collision.transform.CompareTag("Limits"))
        {
            _isCOllidLimit = false;
        }
    }
}
