/*
 * Plays clips on AudioSources it creates as child objects. The one Music source made in Awake
 * serves PlayMusic, while CreateAndPlayAudio makes a fresh source on each call. Both start through
 * the play coroutine, which waits out the delay and then fades in.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays music and sounds, each on an AudioSource of its own under this object or the parent given.
/// </summary>
public class BAudioManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the manager awakened last, and null before any has awoken.
    /// </summary>
    public static BAudioManager Instance { get; private set; }

    private AudioSource music;

    void Awake()
    {
        Instance = this;
        music = createSource(AudioType.Music, transform);
    }

    public void PlayMusic(AudioClip _clip, System.Action _onFadedIn, float _delay, float _fadeInTime, int _priority)
    {
        music.clip = _clip;
        music.loop = true;
        music.priority = _priority;
        StartCoroutine(play(music, _delay, _fadeInTime, _onFadedIn));
    }

    public void CreateAndPlayAudio(AudioClip _clip, bool _loop, float _volume, float _pitch, bool _ignoreListenerPause, Transform _parent, AudioType _type, double _delay)
    {
        // A null parent puts the source under this manager.
        AudioSource source = createSource(_type, _parent ?? transform);
        source.clip = _clip;
        source.loop = _loop;
        source.volume = _volume;
        source.pitch = _pitch;
        source.ignoreListenerPause = _ignoreListenerPause;
        // With a zero fade time the ramp is skipped, so the clip plays at once at the given
        // volume.
        StartCoroutine(play(source, (float)_delay, 0f, null));
    }

    private AudioSource createSource(AudioType _type, Transform _parent)
    {
        GameObject go = new GameObject(_type.ToString(), typeof(AudioSource));
        go.transform.SetParent(_parent, false);
        return go.GetComponent<AudioSource>();
    }

    private IEnumerator play(AudioSource _source, float _delay, float _fadeInTime, System.Action _onFadedIn)
    {
        yield return new WaitForSeconds(_delay);
        // The volume set before the call is the target, and the ramp scales it up from 0.
        float volume = _source.volume;
        _source.Play();
        for (float time = 0f; time < _fadeInTime; time += Time.deltaTime)
        {
            // For example, with a target of 0.8 and a 1 s fade, the volume is 0.2 after 0.25 s.
            _source.volume = volume * time / _fadeInTime;
            yield return null;
        }
        _source.volume = volume;
        // The callback runs after the fade, or right after Play when there is none.
        if (_onFadedIn != null) _onFadedIn();
    }
}
