/// <summary>
/// The speakers a dialogue line can have, parsed from names by DialogueJob.
/// </summary>
public enum DialogueSpeaker
{
    Blossom,
    Bubbles,
    Buttercup
}
