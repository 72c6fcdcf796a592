// Stand-in for 2D Toolkit's sprite animation: clips played by name and timed, with no sprites drawn.
using System.Linq;
using UnityEngine;

public class tk2dSpriteAnimationClip
{
    public enum WrapMode { Loop, Once }

    public string name;
    public float fps;
    public int frameCount;
    public WrapMode wrapMode;
}

public class tk2dSpriteAnimation
{
    public tk2dSpriteAnimationClip[] clips;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimation Library;
    public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

    tk2dSpriteAnimationClip playing;
    float clipTime;

    public void Play(string _name)
    {
        playing = Library.clips.First(c => c.name == _name);
        clipTime = 0f;
        Debug.Log(name + " plays " + _name);
    }

    public float GetTimeForClip(string _name)
    {
        tk2dSpriteAnimationClip clip = Library.clips.First(c => c.name == _name);
        return clip.frameCount / clip.fps;
    }

    void Update()
    {
        clipTime += Time.deltaTime;
        tk2dSpriteAnimationClip ended = playing;
        if (ended == null || ended.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop || clipTime < GetTimeForClip(ended.name)) return;
        playing = null;
        if (AnimationCompleted != null) AnimationCompleted(this, ended);
    }
}
