/*
 * Builds a credits screen from serialized prefabs and logs it for a set time: when scrolling
 * starts, each item that is spawned or removed, with its text, y position and height, and the
 * moment all items are gone. Build wires the fields through Program.Set. Run compares the child
 * list frame by frame, then presses Escape.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public static class CreditsJob
{
    // Long enough for the credits to loop once.
    public const float Seconds = 16f;

    public static BCreditTextScroll Build()
    {
        Engine.Reset();
        Screen.height = 1424;
        new GameObject("Audio", typeof(BAudioManager));
        new GameObject("ScreenFade", typeof(BScreenFade));
        // BCreditTextScroll and BCreditsScene share one object, so Run can use GetComponent to
        // tell whether BCreditsScene has been removed.
        GameObject credits = new GameObject("Credits", typeof(RectTransform), typeof(BCreditTextScroll), typeof(BCreditsScene));
        BCreditTextScroll scroll = credits.GetComponent<BCreditTextScroll>();
        // The text prefabs differ only in font size (48, 36, 24) and the logo prefabs only in
        // height (400, 200, 100).
        Program.Set(scroll, "header1Prefab", item("Heading1", 48f, 0f));
        Program.Set(scroll, "header2Prefab", item("Heading2", 36f, 0f));
        Program.Set(scroll, "normalTextPrefab", item("Normal", 24f, 0f));
        Program.Set(scroll, "gameLogoPrefab", item("GameLogo", 0f, 400f));
        Program.Set(scroll, "devLogosPrefab", item("DevLogos", 0f, 200f));
        Program.Set(scroll, "cnLogoPrefab", item("CNLogo", 0f, 100f));
        Program.Set(scroll, "scrollSpeed", 128f);
        // Set returns the component it was given, so this returns the scroll.
        return Program.Set(scroll, "creditsMusic", new AudioClip { name = "CreditsMusic" });
    }

    // A text item of that font size, else a blank logo of that height.
    static GameObject item(string _name, float _fontSize, float _logoHeight)
    {
        // Text items get a TextMeshProUGUI, while a logo has only its RectTransform.
        GameObject item = new GameObject(_name, _fontSize > 0 ? new[] { typeof(RectTransform), typeof(TextMeshProUGUI) } : new[] { typeof(RectTransform) });
        if (_fontSize > 0) item.GetComponent<TextMeshProUGUI>().fontSize = _fontSize;
        ((RectTransform)item.transform).sizeDelta = new Vector2(400f, _logoHeight);
        return Engine.Prefab(item);
    }

    public static void Run(float _seconds)
    {
        BCreditTextScroll scroll = Build();
        List<Transform> items = new List<Transform>();
        bool scrolling = false;
        // At Program.Step, 16 s is 1024 frames, and the lambda runs after each of them.
        Program.Run(_seconds, () =>
        {
            // Prints when AllowScrolling first differs from false, then records that scrolling was
            // seen.
            if (scroll.AllowScrolling != scrolling)
            {
                Program.Print("scrolling; BCreditsScene gone: " + (scroll.GetComponent<BCreditsScene>() == null));
                scrolling = true;
            }
            // Tree yields the Credits object first, so Skip(1) leaves only its descendants.
            List<Transform> now = Program.Tree(scroll.transform).Skip(1).ToList();
            // Set differences against the previous frame's list give what has left and what has
            // appeared since then.
            foreach (Transform item in items.Except(now)) Program.Print("removed " + describe(item));
            foreach (Transform item in now.Except(items)) Program.Print("spawned " + describe(item));
            // An empty list after a non-empty one means every spawned item has been removed.
            if (items.Count > 0 && now.Count == 0) Program.Print("all removed; reading starts again");
            items = now;
        });
        Program.Print("Escape");
        Input.Press(KeyCode.Escape);
        Program.Run(Program.Step);
    }

    static string describe(Transform _item)
    {
        TextMeshProUGUI text = _item.GetComponent<TextMeshProUGUI>();
        // Copies carry "(Clone)" in their names, which is stripped so that they print as their
        // prefab's name. A logo has no text and prints empty quotes.
        return _item.name.Replace("(Clone)", "") + " \"" + (text == null ? "" : text.text) + "\" y=" + _item.localPosition.y + " h=" + ((RectTransform)_item).sizeDelta.y;
    }
}
