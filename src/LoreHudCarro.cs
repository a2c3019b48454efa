using UnityEngine;

/// <summary>
/// Forwards the car's movement input to the first Animator found on this object or its children.
/// </summary>
public class LoreHudCarro : MonoBehaviour
{
    Animator _anim;
    // Start is called before the first frame update
    void Start()
    {
        _anim = GetComponentInChildren<Animator>();
    }
    
    public void AnimationMove(float _move)
    
    {
        _anim.SetFloat("move", _move);
    }
}
