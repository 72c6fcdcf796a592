/*
 * Collects an ordered conversation of speaker-and-line pairs through chained calls, plus an
 * optional delay and completion callback. Go then locks the conversation and passes it to
 * BDialogOverlay.LaunchDialog.
 */
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

public class DialogueBuilder
{
    public readonly LinkedList<KeyValuePair<DialogueSpeaker, string>> Conversation = new LinkedList<KeyValuePair<DialogueSpeaker, string>>();
    public float Delay { get; private set; }
    public System.Action OnCompleteCallback { get; private set; }

    private bool built = false;

    public AudioClip dialogueStartVO;

    public DialogueBuilder Add(DialogueSpeaker _speaker, string _text)
    {
        // After Go, adding lines throws; the delay and callback setters have no such check.
        if (built) throw new Exception("Can't add after being built");
        Conversation.AddLast(new KeyValuePair<DialogueSpeaker, string>(_speaker, _text));
        return this;
    }
    public DialogueBuilder Add(string _text)
    {
        // Reuses the last speaker, so a line with a speaker must be added first; on an empty
        // conversation Last is null.
        return Add(Conversation.Last.Value.Key, _text);
    }
    public DialogueBuilder AddAsCurrentGirl(string _text)
    {
        // Only the three girls can speak; any other active value throws.
        var pg = PlayerManager.GetActiveGirl();
        switch (pg)
        {
            case PPG.Blossom:
                return Add(DialogueSpeaker.Blossom, _text);
            case PPG.Bubbles:
                return Add(DialogueSpeaker.Bubbles, _text);
            case PPG.Buttercup:
                return Add(DialogueSpeaker.Buttercup, _text);
            default:
                throw new System.ArgumentOutOfRangeException(pg + " cannot speak");
        }
    }
    public DialogueBuilder OnComplete(System.Action _onComplete)
    {
        OnCompleteCallback = _onComplete;
        return this;
    }
    public DialogueBuilder SetDelay(float _delay)
    {
        Delay = _delay;
        return this;
    }
    public void Go()
    {
        built = true;
        BDialogOverlay.LaunchDialog(this);
    }
}
