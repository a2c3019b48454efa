/*
 * Plays the player's sound effects through a single AudioSource on the same object. Each Play
 * method swaps the clip before playing, so a new effect cuts off the one already playing. The
 * source is fetched in Start, so these methods should not be called before then.
 */
using UnityEngine;

public class PlayerEfxs : MonoBehaviour
{

    #region Audios
    [SerializeField] private AudioClip _attackAudio;
    [SerializeField] private AudioClip _HitAudio;
    [SerializeField] private AudioClip _DeadAudio;
    [SerializeField] private AudioClip _torchRecharg;

    private AudioSource _audioSource;
    #endregion

    void Start()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    public void PlayAtackAudio()
    {
        _audioSource.clip = _attackAudio;
        _audioSource.Play();
    }

    public void PlayHitAudio()
    {
        _audioSource.clip = _HitAudio;
        _audioSource.Play();
    }

    public void PlayDeadAudio()
    {
        _audioSource.clip = _DeadAudio;
        _audioSource.Play();
    }

    public void PlayTorchRechargAudio()
    {
        _audioSource.clip = _torchRecharg;
        _audioSource.Play();
    }

}
