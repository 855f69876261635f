/*
 * Plays the game's sounds. Every one-shot effect goes through effectsSource, while the gameplay
 * track and the first cutscene track each have a source of their own that SetGp and SetCutScene1
 * start or stop through SetPlaying. Awake stores the component in the static instance so other
 * scripts can reach it without a reference; if more than one exists, the last to wake is the one
 * kept.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioSource effectsSource;
    public AudioSource gameplaySource;
    public AudioSource cutScene1Source;

    public AudioClip claimRewardSound;
    public AudioClip stampSound;
    public AudioClip scrollSound;
    public AudioClip levelCompleteSound;
    public AudioClip levelFailSound;
    public AudioClip attackSound;
    public AudioClip hitSound;
    public AudioClip humanDeathSound;

    public bool playRocketSoundOnce;
    public bool levelCompleted;
    public bool playerDied;

    void Awake()
    {
        // Set in Awake, so instance stays null until the object is first activated; a script
        // reaching it from its own Awake depends on SoundManager waking first.
        instance = this;
    }

    public void PlayClaimRewardSound()
    {
        // PlayOneShot lets effects overlap on the one source without replacing the clip it holds.
        effectsSource.PlayOneShot(claimRewardSound);
    }

    public void PlayStampSound()
    {
        effectsSource.PlayOneShot(stampSound);
    }

    public void PlayScrollSound()
    {
        effectsSource.PlayOneShot(scrollSound);
    }

    public void PlayLevelCompleteSound()
    {
        effectsSource.PlayOneShot(levelCompleteSound);
    }

    public void PlayLevelFailSound()
    {
        effectsSource.PlayOneShot(levelFailSound);
    }

    public void PlayAttackSound()
    {
        effectsSource.PlayOneShot(attackSound);
    }

    public void PlayHitSound()
    {
        effectsSource.PlayOneShot(hitSound);
    }

    public void PlayHumanDeathSound()
    {
        effectsSource.PlayOneShot(humanDeathSound);
    }

    public void SetGp(bool check)
    {
        SetPlaying(gameplaySource, check);
    }

    public void SetCutScene1(bool check)
    {
        SetPlaying(cutScene1Source, check);
    }

    void SetPlaying(AudioSource source, bool check)
    {
        if (check)
        {
            source.Play();
        }
        else
        {
            source.Stop();
        }
    }
}
