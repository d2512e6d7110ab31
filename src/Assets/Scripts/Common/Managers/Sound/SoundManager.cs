/*
 * Keeps the clips loaded from Resources "Sounds", keyed by clip name, and plays them through
 * AudioSource components. One-shot sounds reuse idle sources on this object, each loop gets a new
 * source, and background music plays on a separate "Background" child tracked in _backSource.
 * Every requested volume is scaled by the player's stored sound or music volume, and a negative
 * request means the full stored level. The requested value is kept per source in _volumes so
 * SetSoundVolume can rescale live sounds. Init must run before playback, or getClip returns null.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Sounds and background music; a volume of -1 means the player's own
/// </summary>
public class SoundManager : MonoBehaviour
{
    #region PRIVATE_MEMBERS
    private Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();
    private List<AudioSource> _sounds = new List<AudioSource>();
    private List<AudioSource> _loops = new List<AudioSource>();
    private List<AudioSource> _paused = new List<AudioSource>();
    private Dictionary<AudioSource, float> _volumes = new Dictionary<AudioSource, float>();
    private AudioSource _backSource;
    #endregion

    #region PUBLIC_METHODS
    public void Init()
    {
        DontDestroyOnLoad(gameObject);

        foreach (AudioClip clip in Resources.LoadAll<AudioClip>("Sounds"))
        {
            // A later clip with the same name replaces the earlier one; getClip finds clips by
            // SoundCode.ToString().
            _clips[clip.name] = clip;
        }
    }

    public void PlaySound(Enumerators.SoundCode code, float volume = -1f)
    {
        // A paused source reports isPlaying false, so the _paused check keeps it from being reused
        // before ResumeAllSounds restarts it.
        AudioSource source = _sounds.Find(s => !s.isPlaying && !_paused.Contains(s));
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            _sounds.Add(source);
        }

        source.clip = getClip(code);
        source.volume = soundVolume(volume);
        // The requested value is stored, not the scaled one. For example, -1 stays -1, so a later
        // SetSoundVolume(0.5) rescales it to 0.5 * 1.
        _volumes[source] = volume;
        source.Play();
    }

    public AudioSource PlaySoundLoop(Enumerators.SoundCode code, float volume)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = getClip(code);
        source.loop = true;
        source.volume = soundVolume(volume);
        source.Play();
        _loops.Add(source);
        _volumes[source] = volume;
        return source;
    }

    public void StopLoop(AudioSource source)
    {
        _loops.Remove(source);
        _volumes.Remove(source);
        // Only the AudioSource component is destroyed; the manager's object stays.
        Destroy(source);
    }

    public AudioSource PlayBack(Enumerators.SoundCode code)
    {
        StopBackground();
        // Always uses the full stored music volume (musicVolume(-1)).
        return startBackground(code, musicVolume(-1f));
    }

    /// <summary>
    /// The old music fades to 0 and its object is destroyed at the end, while the new one starts
    /// silent and fades in, so both play for `time` seconds.
    /// </summary>
    public AudioSource FadeBackground(Enumerators.SoundCode code, bool ignoreTimeScale, float time = 1f, float volume = -1f)
    {
        if (_backSource != null)
        {
            StartCoroutine(fadeRoutine(_backSource, 0f, time, ignoreTimeScale, true));
        }

        AudioSource source = startBackground(code, 0f);
        StartCoroutine(fadeRoutine(source, volume, time, ignoreTimeScale, false));
        return source;
    }

    public void StopBackground()
    {
        if (_backSource != null)
        {
            Destroy(_backSource.gameObject);
        }
    }

    public void PauseAllSounds()
    {
        // The list is built before pausing, because paused sources stop reporting isPlaying.
        List<AudioSource> playing = _sounds.Concat(_loops).Where(s => s.isPlaying).ToList();

        foreach (AudioSource source in playing)
        {
            source.Pause();
        }
        _paused.AddRange(playing);
    }

    public void ResumeAllSounds()
    {
        foreach (AudioSource source in _paused)
        {
            // A source destroyed meanwhile, such as by StopLoop, compares equal to null in Unity
            // and is skipped.
            if (source != null)
            {
                source.Play();
            }
        }
        _paused.Clear();
    }

    public void RemoveAllSounds()
    {
        foreach (AudioSource source in _sounds.Concat(_loops))
        {
            Destroy(source);
        }
        _sounds.Clear();
        _loops.Clear();
        _paused.Clear();
        _volumes.Clear();
    }

    public void SetMusicVolume(float volume)
    {
        MainApp.DataManager.PlayerStats.MusicVolume = volume;

        if (_backSource != null)
        {
            // The raw value is set here; a running fade-in overwrites it on each frame with
            // musicVolume.
            _backSource.volume = volume;
        }
    }

    public void SetSoundVolume(float volume)
    {
        MainApp.DataManager.PlayerStats.SoundVolume = volume;

        foreach (AudioSource source in _sounds.Concat(_loops))
        {
            // Every source in _sounds and _loops gets a _volumes entry when it is first played, so
            // the lookup finds one.
            source.volume = soundVolume(_volumes[source]);
        }
    }
    #endregion

    #region PRIVATE_METHODS
    private AudioClip getClip(Enumerators.SoundCode code)
    {
        AudioClip clip;
        _clips.TryGetValue(code.ToString(), out clip);
        return clip;
    }

    private float soundVolume(float volume)
    {
        // With a stored volume of 0.8, a request of 0.5 gives 0.4, and -1 gives 0.8.
        return MainApp.DataManager.PlayerStats.SoundVolume * (volume < 0 ? 1f : volume);
    }

    private float musicVolume(float volume)
    {
        return MainApp.DataManager.PlayerStats.MusicVolume * (volume < 0 ? 1f : volume);
    }

    private AudioSource startBackground(Enumerators.SoundCode code, float volume)
    {
        _backSource = new GameObject("Background").AddComponent<AudioSource>();
        _backSource.transform.parent = transform;
        _backSource.clip = getClip(code);
        _backSource.loop = true;
        _backSource.volume = volume;
        _backSource.Play();
        return _backSource;
    }

    // fades out to silence, or in to the music volume as it is at each step (the settings may change it)
    private IEnumerator fadeRoutine(AudioSource source, float volume, float time, bool ignoreTimeScale, bool fadeOut)
    {
        float volumeFrom = source.volume;
        // Real time keeps the fade running while Time.timeScale is 0.
        float startTime = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
        float progress = 0f;

        while (progress < 1f)
        {
            yield return null;

            // The source can be destroyed elsewhere during the fade, for example by
            // StopBackground.
            if (source == null)
            {
                yield break;
            }

            progress = ((ignoreTimeScale ? Time.realtimeSinceStartup : Time.time) - startTime) / time;
            // With time 1 and 0.25 s elapsed, progress is 0.25 and the volume is a quarter of the
            // way there. On the last frame progress may pass 1, but Mathf.Lerp clamps it.
            source.volume = Mathf.Lerp(volumeFrom, fadeOut ? 0f : musicVolume(volume), progress);
        }

        if (fadeOut)
        {
            Destroy(source.gameObject);
        }
    }
    #endregion
}
