using UnityEngine;

/// <summary>
/// Plays the game's sounds, loaded by name from Resources, on one AudioSource.
/// </summary>
public class SoundControl : MonoBehaviour
{
    public static SoundControl Instance;

    private AudioSource audioSource;

    private void Awake()
    {
        Instance = this;
        audioSource = gameObject.AddComponent<AudioSource>();
    }

    //界面音效
    public void PlaySoundUI(string name, float volume)
    {
        PlaySound(name, volume);
    }

    //音效
    public void PlaySound(string name, float volume)
    {
        audioSource.PlayOneShot(Resources.Load<AudioClip>(name), volume);
    }
}
