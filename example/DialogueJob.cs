/*
 * Plays a dialogue through BDialogOverlay as a user would. It builds the overlay prefab, parses
 * the command-line lines into a DialogueBuilder and starts it. It then checks each frame and,
 * whenever the speaker or line text changes, prints it and taps Next, until the completion
 * callback fires.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class DialogueJob
{
    public static void Build(string _activeGirl)
    {
        Engine.Reset();
        PlayerPrefs.SetString("ActiveGirl", _activeGirl);
        GameObject prefab = new GameObject("DialogOverlay", typeof(RectTransform), typeof(BDialogOverlay));
        BDialogOverlay overlay = prefab.GetComponent<BDialogOverlay>();
        Program.Set(overlay, "speakerText", Program.Make("Speaker", prefab.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
        Program.Set(overlay, "lineText", Program.Make("Line", prefab.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
        Program.Set(overlay, "nextButton", Program.Make("Next", prefab.transform, typeof(Button)).GetComponent<Button>());
        // Registered under the path that BDialogOverlay.LaunchDialog loads.
        Engine.Prefab(prefab, "Prefabs/UI/DialogOverlay");
    }

    /// <summary>
    /// "Speaker: text" adds that speaker's line, "me: text" one as the current girl, and a bare
    /// text one for the last speaker.
    /// </summary>
    public static DialogueBuilder Parse(string[] _lines)
    {
        DialogueBuilder dialogue = new DialogueBuilder();
        foreach (string line in _lines)
        {
            // Only the first ": " splits, so "Bubbles: Hi: there" gives speaker Bubbles and text
            // "Hi: there". A name that is not a DialogueSpeaker makes Enum.Parse throw.
            string[] parts = line.Split(": ", 2);
            if (parts.Length == 1) dialogue.Add(line);
            else if (parts[0] == "me") dialogue.AddAsCurrentGirl(parts[1]);
            else dialogue.Add(Enum.Parse<DialogueSpeaker>(parts[0]), parts[1]);
        }
        return dialogue;
    }

    public static void Run(string _activeGirl, string[] _lines)
    {
        Build(_activeGirl);
        int completions = 0;
        Parse(_lines).SetDelay(0.5f).OnComplete(() => Program.Print("OnComplete " + ++completions)).Go();
        // Both texts start empty and so read as ": ", which stops the overlay from printing before
        // its first line is set.
        string shown = ": ";
        // The 60 s cap ends the loop if the callback never comes.
        while (completions == 0 && Time.time < 60f)
        {
            Program.Run(Program.Step);
            TextMeshProUGUI speaker = Program.Find<TextMeshProUGUI>("Speaker");
            string line = speaker == null ? shown : speaker.text + ": " + Program.Find<TextMeshProUGUI>("Line").text;
            if (line == shown) continue;
            Program.Print("shows " + (shown = line));
            // Tapping only on a change gives one tap per shown line. The last tap closes the
            // overlay, and the callback follows its close tween.
            Program.Find<Button>().onClick.Invoke();
        }
        Program.Run(0.5f);
    }
}
