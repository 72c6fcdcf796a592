/*
 * Builds a tornado super attack scene for a given active girl and set of unlocked girls, then logs
 * for six seconds which leaf parts of the attack and effects pool are active. Build fills the
 * static animation library first, then creates the battle leads, the effects pool and the attack's
 * animators and fly-ins, wiring them with Program.Set. Run prints each change and finally the
 * fly-ins' position and scale.
 */
using System.Linq;
using UnityEngine;

public static class TornadoJob
{
    /// <summary>
    /// Field and clip names come from these: lowercased for fields, e.g. "blossomAnimation", and as
    /// they are for clips, e.g. "BubblesLoop".
    /// </summary>
    static readonly string[] girls = { "Blossom", "Bubbles", "Buttercup" };

    /// <summary>
    /// Build must set this before any animator is made, since animator copies it into each one's
    /// Library.
    /// </summary>
    static tk2dSpriteAnimation library;

    public static GameObject Build(string _activeGirl, string _unlockedGirls)
    {
        Engine.Reset();
        PlayerPrefs.SetString("ActiveGirl", _activeGirl);
        // Each name gives the key PlayerManager.IsGirlUnlocked reads, e.g. "Bubbles,Buttercup"
        // sets UnlockedBubbles and UnlockedButtercup to 1.
        foreach (string girl in _unlockedGirls.Split(',')) PlayerPrefs.SetInt("Unlocked" + girl, 1);
        // Start, Loop and End for each girl, plus TornadoEnd, Hit and SuperHit.
        library = new tk2dSpriteAnimation
        {
            clips = girls.SelectMany(g => new[] { clip(g + "Start", 24), clip(g + "Loop", 0), clip(g + "End", 12) })
                .Concat(new[] { clip("TornadoEnd", 12), clip("Hit", 4), clip("SuperHit", 4) }).ToArray()
        };
        new GameObject("Audio", typeof(BAudioManager));
        BattleManager battle = new GameObject("Battle").AddComponent<BattleManager>();
        Program.Set(battle, "playerPartyLead", lead("PlayerLead", battle.transform, new Vector3(-300f, 0f)));
        Program.Set(battle, "enemyPartyLead", lead("EnemyLead", battle.transform, new Vector3(300f, 100f)));
        GameObject effect = Engine.Prefab(animator("SuperHit", null, true).gameObject);
        // BEffectsPool copies this prefab and plays its "SuperHit" clip, which the library holds.
        Program.Set(new GameObject("EffectsPool").AddComponent<BEffectsPool>(), "superHitEffectPrefab", effect);

        BTornadoAnimator tornado = new GameObject("TornadoAttack").AddComponent<BTornadoAnimator>();
        // Made first and second, so TornadoParent is child 0 and FlyIns child 1 of the attack, the
        // indexes Run reads.
        Transform tornadoParent = Program.Make("TornadoParent", tornado.transform).transform;
        Transform flyIns = Program.Make("FlyIns", tornado.transform).transform;
        flyIns.localPosition = new Vector3(-800f, 0f);
        foreach (string girl in girls)
        {
            // Each girl's animator and fly-in start inactive. The fly-ins sit under FlyIns, 800 to
            // the left.
            Program.Set(tornado, girl.ToLower() + "Animation", animator(girl, tornado.transform, false));
            GameObject flyIn = Program.Make(girl + "FlyIn", flyIns);
            flyIn.SetActive(false);
            Program.Set(tornado, girl.ToLower() + "FlyIn", flyIn);
        }
        Program.Set(tornado, "effectLinesAnimation", animator("EffectLines", tornado.transform, true));
        Program.Set(tornado, "tornadoAnimation", animator("Tornado", tornadoParent, false));
        Program.Set(tornado, "tornado70PercentOpaque", animator("Tornado70", tornadoParent, false));
        Program.Set(tornado, "tornadoActivateSound", new AudioClip { name = "TornadoActivate" });
        Program.Set(tornado, "tornadoWhirlSound", new AudioClip { name = "TornadoWhirl" });
        return tornado.gameObject;
    }

    static tk2dSpriteAnimationClip clip(string _name, int _frames)
    {
        // Zero frames marks a looping clip, and any other count plays once. At 24 fps, a 24-frame
        // Start lasts one second and a 12-frame End lasts half that.
        return new tk2dSpriteAnimationClip { name = _name, fps = 24f, frameCount = _frames, wrapMode = _frames > 0 ? tk2dSpriteAnimationClip.WrapMode.Once : tk2dSpriteAnimationClip.WrapMode.Loop };
    }

    static tk2dSpriteAnimator animator(string _name, Transform _parent, bool _active)
    {
        tk2dSpriteAnimator animator = Program.Make(_name, _parent, typeof(tk2dSpriteAnimator)).GetComponent<tk2dSpriteAnimator>();
        animator.gameObject.SetActive(_active);
        animator.Library = library;
        return animator;
    }

    static BPartyMember lead(string _name, Transform _parent, Vector3 _position)
    {
        tk2dSpriteAnimator body = animator(_name, _parent, true);
        body.transform.localPosition = _position;
        // Set returns the BPartyMember, whose animator field holds the body's own animator.
        return Program.Set(body.gameObject.AddComponent<BPartyMember>(), "animator", body);
    }

    public static void Run(string _activeGirl, string _unlockedGirls)
    {
        Transform attack = Build(_activeGirl, _unlockedGirls).transform;
        Transform pool = Program.Find<BEffectsPool>().transform;
        string shown = "";
        // At Program.Step, 6 s is 384 frames.
        Program.Run(6f, () =>
        {
            // childCount counts inactive children too, so grouping objects such as TornadoParent
            // and FlyIns never appear. Skip(1) leaves out the pool object itself.
            string now = string.Join(", ", Program.Tree(attack).Concat(Program.Tree(pool).Skip(1)).Where(t => t.gameObject.activeInHierarchy && t.childCount == 0).Select(t => t.name));
            if (now == shown) return;
            shown = now;
            // While a SuperHit effect is active, TornadoParent's local position is added.
            Program.Print("shown: " + now + (now.Contains("SuperHit") ? "; tornado at " + attack.GetChild(0).localPosition : ""));
        });
        Program.Print("fly-ins at " + attack.GetChild(1).localPosition + ", scale " + attack.GetChild(1).localScale);
    }
}
