// Stand-in for DOTween: move and scale tweens of a Transform, eased over their duration in the
// frame loop, from the value they find on their first frame.
using System;
using System.Collections;
using UnityEngine;

namespace DG.Tweening;

public delegate void TweenCallback();

/// <summary>
/// Only two eases exist here, where DOTween has many. OutQuad, being first, is the default, as it
/// is in DOTween.
/// </summary>
public enum Ease { OutQuad, InOutQuad }

public class Tweener
{
    Ease ease;
    TweenCallback onComplete;

    internal Tweener(Func<Vector3> _get, Action<Vector3> _set, Vector3 _end, float _duration)
    {
        new Coroutine(null, run(_get, _set, _end, _duration));
    }

    public Tweener SetEase(Ease _ease) { ease = _ease; return this; }

    public Tweener OnComplete(TweenCallback _action) { onComplete = _action; return this; }

    IEnumerator run(Func<Vector3> _get, Action<Vector3> _set, Vector3 _end, float _duration)
    {
        yield return null;
        Vector3 start = _get();
        for (float elapsed = Time.deltaTime; ; elapsed += Time.deltaTime)
        {
            float k = Math.Min(1f, elapsed / _duration);
            k = ease == Ease.OutQuad ? 1 - (1 - k) * (1 - k) : k < 0.5f ? 2 * k * k : 1 - 2 * (1 - k) * (1 - k);
            _set(start + (_end - start) * k);
            if (elapsed >= _duration) break;
            yield return null;
        }
        if (onComplete != null) onComplete();
    }
}

public static class ShortcutExtensions
{
    public static Tweener DOLocalMove(this Transform _target, Vector3 _end, float _duration)
    {
        return new Tweener(() => _target.localPosition, value => _target.localPosition = value, _end, _duration);
    }

    public static Tweener DOMove(this Transform _target, Vector3 _end, float _duration)
    {
        return new Tweener(() => _target.position, value => _target.position = value, _end, _duration);
    }

    public static Tweener DOScale(this Transform _target, Vector3 _end, float _duration)
    {
        return new Tweener(() => _target.localScale, value => _target.localScale = value, _end, _duration);
    }
}
