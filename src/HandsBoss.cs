using UnityEngine;

/// <summary>
/// Moves straight toward the world origin until StopMove is called.
/// </summary>
public class HandsBoss : MonoBehaviour
{
    [SerializeField] private float _speed = 1.2f;
    private Vector3 _direction = new();
    [SerializeField] private AudioSource _audioS;
    bool CanMove = true;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (CanMove == true)
        {
            // The normalized position points away from the origin, so subtracting it closes in on
            // (0,0,0); exactly at the origin the vector is zero and it stops.
            _direction = transform.position.normalized;
            transform.position -= _direction * _speed * Time.deltaTime ;
        }    
        
    }

    public void StopMove()
    {
        CanMove = false;
        _audioS.Stop();
    }
}
