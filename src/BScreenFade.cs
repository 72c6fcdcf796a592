using System.Collections;
using UnityEngine;

/// <summary>
/// The cover over the screen: alpha 1 hides the scene, 0 shows it.
/// </summary>
public class BScreenFade : MonoBehaviour
{
    private static BScreenFade _instance;

    private float alpha;

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// After the delay, fades the cover to clear over the duration, then calls back. With
    /// _coverFirst the screen is covered at once.
    /// </summary>
    public static void StartFadeToClear(float _duration, bool _coverFirst, System.Action _onComplete, float _delay)
    {
        if (_coverFirst) _instance.alpha = 1f;
        _instance.StartCoroutine(_instance.fadeToClear(_duration, _onComplete, _delay));
    }

    private IEnumerator fadeToClear(float _duration, System.Action _onComplete, float _delay)
    {
        yield return new WaitForSeconds(_delay);
        for (float from = alpha, time = 0f; time < _duration; time += Time.deltaTime)
        {
            alpha = from * (1f - time / _duration);
            yield return null;
        }
        alpha = 0f;
        if (_onComplete != null) _onComplete();
    }
}
