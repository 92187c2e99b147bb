/// <summary>
/// Plays music and sound effects through SoundRefs. Sound and music can be switched off; the state
/// is saved.
/// </summary>
public class SoundController : Singleton<SoundController>
{
    private SoundRefs refs;
    private bool isSoundOn = true;
    private bool isMusicOn = true;

    public bool IsSoundOn { get { return isSoundOn; } }

    public bool IsMusicOn { get { return isMusicOn; } }

    public void Initialize()
    {
        refs = Singleton<GameRefs>.Instance.soundRefs;
    }

    public void LoadState()
    {
        isSoundOn = DatabaseManager.GetBool("isSoundOn", true);
        isMusicOn = DatabaseManager.GetBool("isMusicOn", true);
    }

    public void SaveState()
    {
        DatabaseManager.SetBool("isSoundOn", isSoundOn);
        DatabaseManager.SetBool("isMusicOn", isMusicOn);
    }

    public void PlaySfx(Sfx sfx, float volume = 1f)
    {
        if (isSoundOn)
        {
            refs.sfxSource.PlayOneShot(refs.sfxClips[(int)sfx], volume);
        }
    }

    public void StopSfx()
    {
        refs.sfxSource.Stop();
    }

    /// <summary>
    /// Asking for the track already playing leaves it playing.
    /// </summary>
    public void PlayMusic(Music music)
    {
        if (refs.musicSource.isPlaying && refs.musicSource.clip == refs.musicClips[(int)music])
        {
            return;
        }
        refs.musicSource.clip = refs.musicClips[(int)music];
        refs.musicSource.loop = true;
        if (isMusicOn)
        {
            refs.musicSource.Play();
        }
    }

    public void SetSoundState(bool state)
    {
        isSoundOn = state;
        SaveState();
    }

    /// <summary>
    /// Switching music off stops the playing track; switching it on plays the last one again.
    /// </summary>
    public void SetMusicState(bool state)
    {
        isMusicOn = state;
        if (isMusicOn)
        {
            refs.musicSource.Play();
        }
        else
        {
            refs.musicSource.Stop();
        }
        SaveState();
    }
}
