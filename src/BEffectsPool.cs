/*
 * Keeps every SuperHit effect it has made under itself. Each request reuses the first inactive
 * effect, or instantiates the prefab when all are in use.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows hit effects, reusing hidden ones before making new ones. An effect hides when its clip
/// ends.
/// </summary>
public class BEffectsPool : MonoBehaviour
{
    [SerializeField]
    private GameObject superHitEffectPrefab;

    private readonly List<GameObject> superHitEffects = new List<GameObject>();

    private static BEffectsPool _instance;

    void Awake()
    {
        _instance = this;
    }

    public static void CreateSuperHitEffectAtPos(Vector3 _pos)
    {
        // Effects hide themselves when their clip ends, so after one finishes, the next call
        // reuses it.
        GameObject effect = _instance.superHitEffects.Find(e => !e.activeSelf);
        if (effect == null)
        {
            effect = Instantiate(_instance.superHitEffectPrefab);
            effect.transform.SetParent(_instance.transform, false);
            _instance.superHitEffects.Add(effect);
        }
        effect.transform.position = _pos;
        effect.SetActive(true);
        tk2dSpriteAnimator animator = effect.GetComponent<tk2dSpriteAnimator>();
        animator.Play("SuperHit");
        // Assignment replaces any earlier handler, so a reused effect has only one hide action.
        animator.AnimationCompleted = (_anim, _clip) => effect.SetActive(false);
    }
}
