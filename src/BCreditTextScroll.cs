/*
 * Plays the credits as a looping scroll. Start loads a tab-separated text asset as a list of lines
 * and starts the music. Update turns lines into UI objects one at a time as room opens at the
 * bottom, moves them all upward, and destroys each one after it passes the top. Once every object
 * is gone the line pointer goes back to the first line, so the credits repeat.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class BCreditTextScroll : BBaseOverlay
{
    private enum CreditItem
    {
        None,
        Heading1,
        Heading2,
        Normal,
        GameImage,
        DevImage,
        CNImage
    }

    /// <summary>
    /// Added above and below each text item's preferred height, so 20 units in total.
    /// </summary>
    public const float yPadding = 10f;

    public const float baseScreenResolution = 712f;

    public bool AllowScrolling { get; set; }

    [SerializeField]
    GameObject header1Prefab;

    [SerializeField]
    GameObject header2Prefab;

    [SerializeField]
    GameObject normalTextPrefab;

    [SerializeField]
    GameObject gameLogoPrefab;

    [SerializeField]
    GameObject devLogosPrefab;

    [SerializeField]
    GameObject cnLogoPrefab;

    LinkedList<GameObject> toScroll = new LinkedList<GameObject>();

    [SerializeField]
    float scrollSpeed;

    LinkedList<string> lines;
    LinkedListNode<string> currentLine;

    [SerializeField]
    AudioClip creditsMusic;

    protected override void Start()
    {
        var allCreditsLines = Resources.Load("Prefabs/UI/credits") as TextAsset;
        // Lines end at \n or \r\n and blank ones are dropped. Each other line must hold an id, a
        // tab, then text, since convertLine reads split[1].
        lines = new LinkedList<string>(allCreditsLines.text.Split(new[] { '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries));
        currentLine = lines.First;
        BAudioManager.Instance.PlayMusic(creditsMusic, null, 0f, tweenTime, 0);
    }

    protected override void Update()
    {
        base.Update();
        if (AllowScrolling)
        {
            // At most one line is spawned per frame, and only when nothing is on screen or the
            // newest object's center has risen above -576.
            if (toScroll.Count == 0 || toScroll.Last.Value.transform.localPosition.y > -halfScreenHeight)
            {
                if (currentLine != null)
                {
                    convertLine(currentLine.Value);
                    currentLine = currentLine.Next;
                }
            }
            foreach (var go in toScroll)
            {
                // Speed scales with Screen.height / 712, so scrollSpeed 100 on a 356-pixel-tall
                // screen moves 50 units per second.
                go.transform.position += Vector3.up * Time.deltaTime * (scrollSpeed * (Screen.height / baseScreenResolution));
            }
        }
        // Removal runs even while scrolling is off. At most one object goes per frame: the first
        // one, once its bottom edge (y minus half its height) is above 576.
        if (toScroll.Count > 0)
        {
            var first = toScroll.First.Value;

            float y = first.transform.localPosition.y;

            RectTransform rt = first.GetComponent<RectTransform>();

            if (y - rt.rect.height / 2 > halfScreenHeight)
            {
                toScroll.RemoveFirst();
                Destroy(first);
                if (toScroll.Count == 0)
                {
                    // Restarting at the first line loops the credits. itemAboveNewest keeps the
                    // last type, so the first line of a new pass is spaced from it.
                    currentLine = lines.First;
                }
            }
        }
    }

    /// <summary>
    /// Gap placed above a new item, chosen mostly by the type above it. For example, Normal above
    /// Heading1 gives 150 and Heading1 above DevImage gives 50. None only occurs before the first
    /// item, which gets no gap.
    /// </summary>
    private float getSpacingForPair(CreditItem _above, CreditItem _below)
    {
        if (_above == CreditItem.None)
        {
            return 0;
        }
        else if (_above == CreditItem.Heading1)
        {
            if (_below == CreditItem.DevImage)
            {
                return 50;
            }
            return 100;
        }
        else if (_above == CreditItem.GameImage)
        {
            return 500;
        }
        else if (_above == CreditItem.DevImage)
        {
            return 400;
        }
        else if (_above == CreditItem.CNImage)
        {
            return 300;
        }
        else if (_above == CreditItem.Heading2)
        {
            return 30;
        }
        else if (_above == CreditItem.Normal)
        {
            if (_below == CreditItem.Heading1)
                return 150;
            if (_below == CreditItem.Heading2)
                return 70;
            return 20;
        }

        return 0;
    }

    /// <summary>
    /// Type of the most recently spawned item; it starts as None.
    /// </summary>
    CreditItem itemAboveNewest;

    void convertLine(string _line)
    {

        // The id chooses the prefab and the text after the tab fills text items. Image lines still
        // need a tab, since split[1] is always read.
        string[] split = _line.Split('\t');

        string id = split[0];
        string text = split[1];

        GameObject spawnedObject = null;

        RectTransform rt = null;

        var aboveItem = itemAboveNewest;


        // An _image id must also contain _game, _dev or _cn, or no object is spawned before
        // GetComponent is called on it.
        if (id.Contains("_image"))
        {
            if (id.Contains("_game"))
            {
                spawnedObject = GameObject.Instantiate(gameLogoPrefab);

                itemAboveNewest = CreditItem.GameImage;
            }
            else if(id.Contains("_dev"))
            {
                spawnedObject = GameObject.Instantiate(devLogosPrefab);

                itemAboveNewest = CreditItem.DevImage;

            }
            else if(id.Contains("_cn"))
            {
                spawnedObject = GameObject.Instantiate(cnLogoPrefab);

                itemAboveNewest = CreditItem.CNImage;

            }

            rt = spawnedObject.GetComponent<RectTransform>();
        }
        else
        {
            if (id.Contains("_h1"))
            {
                spawnedObject = GameObject.Instantiate(header1Prefab);
                itemAboveNewest = CreditItem.Heading1;
            }
            else if (id.Contains("_h2"))
            {
                spawnedObject = GameObject.Instantiate(header2Prefab);
                itemAboveNewest = CreditItem.Heading2;
            }
            else
            {
                spawnedObject = GameObject.Instantiate(normalTextPrefab);
                itemAboveNewest = CreditItem.Normal;
            }

            var textMesh = spawnedObject.GetComponent<TextMeshProUGUI>();

            textMesh.text = text;

            // Text items take the size TextMeshPro prefers for their text, so a preferred height
            // of 40 becomes 60 with the padding.
            var pv = textMesh.GetPreferredValues();

            rt = textMesh.GetComponent<RectTransform>();

            pv.y += yPadding * 2;

            rt.sizeDelta = pv;
        }


        float spacing = getSpacingForPair(aboveItem, itemAboveNewest);

        float yHalfScreen = -halfScreenHeight;

        // The new object hangs below the previous object's center, or below -576 for the first
        // one. For example, previous y -500, height 60 and spacing 20 give -500 - 30 - 20 = -550.
        Vector3 spawnAbove = toScroll.Count == 0 ? new Vector3(0, yHalfScreen) : toScroll.Last.Value.transform.localPosition;

        // Set before parenting: SetParent with worldPositionStays false keeps this value as the
        // local position under this overlay.
        spawnedObject.transform.position = new Vector3(0, spawnAbove.y - rt.rect.height / 2 - spacing, spawnAbove.z);

        rt.SetParent(transform, false);

        toScroll.AddLast(spawnedObject);
    }

    static float halfScreenHeight { get { return 576; } }

    protected override void onEscape()
    {
        GoToTitle();
    }
}
