/*
 * Fades the screen to clear over one second, waits 1.5 real-time seconds, starts the credit
 * scroll, then removes this component.
 */
using System.Collections;
using UnityEngine;

public class BCreditsScene : MonoBehaviour
{
    IEnumerator Start()
    {
        BScreenFade.StartFadeToClear(1f, true, null, 0.2f);
        BCreditTextScroll scroll = GetComponent<BCreditTextScroll>();
        yield return new WaitForSecondsRealtime(1.5f);
        scroll.AllowScrolling = true;
        Destroy(this);
    }
}
