/*
 * LaunchDialog instantiates the overlay prefab and starts the open coroutine on the copy. After
 * the builder's delay, open plays the optional start voice, scales the overlay in, shows the first
 * line and only then listens to the next button. Each tap advances through the linked list until
 * the end closes the overlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a DialogueBuilder's lines one at a time, the next on each tap of the next button.
/// </summary>
public class BDialogOverlay : BBaseOverlay
{
    [SerializeField]
    private TMPro.TextMeshProUGUI speakerText;

    [SerializeField]
    private TMPro.TextMeshProUGUI lineText;

    [SerializeField]
    private Button nextButton;

    private DialogueBuilder dialogue;

    /// <summary>
    /// The Conversation node on screen, null once past the last line.
    /// </summary>
    private LinkedListNode<KeyValuePair<DialogueSpeaker, string>> currentLine;

    public static void LaunchDialog(DialogueBuilder _dialogue)
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/UI/DialogOverlay");
        BDialogOverlay overlay = Instantiate(prefab).GetComponent<BDialogOverlay>();
        overlay.dialogue = _dialogue;
        overlay.transform.localScale = Vector3.zero;
        overlay.StartCoroutine(overlay.open());
    }

    private IEnumerator open()
    {
        yield return new WaitForSeconds(dialogue.Delay);
        if (dialogue.dialogueStartVO != null)
        {
            // A BAudioManager must have awoken first, because Instance is used without a check.
            BAudioManager.Instance.CreateAndPlayAudio(dialogue.dialogueStartVO, false, 1f, 1f, false, null, AudioType.Sfx, 0d);
        }
        animateInScale();
        // The conversation needs at least one line, since an empty one gives a null First, which
        // showLine reads.
        currentLine = dialogue.Conversation.First;
        showLine();
        // Added after the delay, so taps before then do nothing.
        nextButton.onClick.AddListener(showNextLine);
    }

    /// <summary>
    /// After the last line the overlay closes, and the callback runs once it is gone.
    /// </summary>
    private void showNextLine()
    {
        currentLine = currentLine.Next;
        if (currentLine != null)
        {
            showLine();
            return;
        }
        // Dropping the listeners first stops a tap during the close tween from calling Next on the
        // null node.
        nextButton.onClick.RemoveAllListeners();
        animateOutScale().OnComplete(() =>
        {
            // The callback runs once Destroy has been requested.
            Destroy(gameObject);
            if (dialogue.OnCompleteCallback != null) dialogue.OnCompleteCallback();
        });
    }

    private void showLine()
    {
        speakerText.text = currentLine.Value.Key.ToString();
        lineText.text = currentLine.Value.Value;
    }
}
